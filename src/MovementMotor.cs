/*
 * Holds the shared movement state that controllers write and physics code reads: move and jump
 * flags, direction, speed and grounded. Setters raise change events only when the value differs,
 * and IsGrounded turns transitions into jumping, falling and grounded events. Start, rerun on game
 * reset and revive, restores the speed captured in Awake, and each level update multiplies speed
 * by the level's increase.
 */
using UnityEngine;
using System;

public class MovementMotor : MonoBehaviour {
	public float speed;
	public Range smooth;

	public event Action OnJumping;
	public event Action OnFalling;
	public event Action OnJumpClimax;
	public event Action OnGrounded;
	
	public event Action<float> OnSpeedChanged;
	public event Action<Vector3> OnMovementDirectionChanged;

	private float initialSpeed;	
	private float inverseSpeed;

	private bool move;
	private bool jump;
	private bool isJumpClimax = false;
	private bool isGrounded = false;

	private Vector3 movementDirection;
	private Vector3 oldVelocity;

	public bool Jump
	{
		get
		{
			return jump;
		}
		set
		{
			jump = value;
		}
	}

	public bool Move
	{
		get
		{
			return move;
		}
		set
		{
			move = value;
		}
	}

	public Vector3 MovementDirection
	{
		get
		{
			return movementDirection;
		}
		set
		{
			if(value == movementDirection) {
				return;
			}
			
			movementDirection = value;
			
			if(OnMovementDirectionChanged != null) {
				OnMovementDirectionChanged(movementDirection);
			}
		}
	}
	
	public float Speed
	{
		get
		{
			return speed;
		}
		set
		{
			if(value == speed) {
				return;
			}
			
			speed = value;
			inverseSpeed = 1 / speed;
			
			if(OnSpeedChanged != null) {
				OnSpeedChanged(speed);
			}
		}
	}

	public float Smooth
	{
		get
		{
			// Lerps from smooth.min to smooth.max by direction alignment times the squared speed
			// ratio; e.g. moving straight ahead at half speed gives 1*0.25, a quarter of the way,
			// then scales by the direction's length.
			float speedFactor = rigidbody.velocity.magnitude * inverseSpeed;
			float directionFactor = Vector3.Dot(rigidbody.velocity.normalized, movementDirection.normalized);

			return Mathf.Lerp(smooth.min, smooth.max, directionFactor*speedFactor*speedFactor) * movementDirection.magnitude;
		}
	}

	public bool IsGrounded
	{
		get
		{
			return isGrounded;
		}
		set
		{
			if(value == isGrounded) {
				return;
			}

			isGrounded = value;

			// Leaving the ground reports a jump if the button is held, otherwise a fall.
			if(!isGrounded)
			{
				if(Jump && OnJumping != null) {
					OnJumping();
				}
				
				if(!Jump && OnFalling != null) {
					OnFalling();
				}
			}

			if(isGrounded && OnGrounded != null) {
				OnGrounded();
				GameManager.PlayerGrounded();
			}
		}
	}

	private bool IsJumpClimax
	{
		get
		{
			return isJumpClimax;
		}
		set
		{
			if(value == isJumpClimax) {
				return;
			}

			isJumpClimax = value;

			if(isJumpClimax && OnJumpClimax != null) {
				OnJumpClimax();
			}
		}
	}

	protected Transform _cachedTransform;
	public Transform cachedTransform {
		get {
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}
	
	protected CapsuleCollider _col;
	public CapsuleCollider col {
		get {
			if (_col == null)
				_col = collider as CapsuleCollider;
			return _col;
		}
	}

	void Awake () {
		_col = collider as CapsuleCollider;
		_cachedTransform = transform;

		initialSpeed = speed;

		GameCycle.OnGameReset += OnGameReset;
		
		GetComponent<Health>().OnRevived += OnRevived;
		
		LevelManager.OnLevelUpdated += OnLevelUpdated;
	}

	void Start () {
		// Zeroing the field first makes the Speed setter see a change, so inverseSpeed is
		// recomputed and OnSpeedChanged fires unless initialSpeed is 0.
		speed = 0;
		Speed = initialSpeed;
		// Set on the field, so no grounded events fire on reset.
		isGrounded = true;
		oldVelocity = Vector3.zero;
	}

	void FixedUpdate() {
		// Climax is the airborne fixed step where vertical velocity drops from at least 0.5 to at
		// most 0.5; the setter fires OnJumpClimax once on that edge.
		IsJumpClimax = !isGrounded && oldVelocity.y >= 0.5F && rigidbody.velocity.y <= 0.5F;
		oldVelocity = rigidbody.velocity;
	}

	void OnDestroy () {
		GameCycle.OnGameReset -= OnGameReset;
		
		GetComponent<Health>().OnRevived -= OnRevived;

		LevelManager.OnLevelUpdated -= OnLevelUpdated;
	}

	void OnGameReset () {
		Start ();
	}

	void OnRevived (WayToDeath wayToDeath) {
		Start ();
	}

	void OnLevelUpdated (Level level) {
		Speed = speed * level.SpeedIncrease;
	}
}
