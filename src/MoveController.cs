/*
 * Turns jump input into a chain of jump motors. Each frame it keeps the motor heading right,
 * copies the Jump button into motor.Jump, and walks jumps by index: it enables the current motor
 * on a press and advances once that motor is Done and the button is released. jumpCount caps how
 * many entries can be used before landing resets the index. Game-cycle and health events reset it,
 * stop it on death or game over, and hook the on-screen jump button into OnJumpPress in Normal
 * mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoveController : MonoBehaviour {
	
	public event Action OnJumpAgain;

	public List<JumpMovementMotor> jumps;

	public MovementMotor motor;
	public BasicJumpMovementMotor basicJump;
	public Health health;

	private int index = 0;
	private int jumpCount;

	public float HorizontalSpeed { get { return motor.Speed; }}
	public float VerticalSpeed { get { return basicJump.jumpVelocity.y; }}
	public float JumpHeight { get { return basicJump.height; }}
	public int JumpCount {
		get {
			return jumpCount;
		}
		set {
			// Zero and negative values are ignored.
			if(value > 0) {
				jumpCount = value;
			}
		}
	}

	void Awake ()
	{
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameModeChanged += OnGameModeChanged;
		GameCycle.OnGameReset += OnGameReset;
		GameCycle.OnGameOver += OnGameOver;

		GameManager.OnHeadphoneCollected += OnHeadphoneCollected;
		GameManager.OnBootsCollected += OnBootsCollected;

		health.OnRevived += OnRevived;
		health.OnDeath += OnDeath;
	}
	
	void Start ()
	{
		enabled = true;
		index = 0;
		jumpCount = 1;
		
		motor.Jump = false;
		motor.rigidbody.velocity = Vector3.zero;
	}

	void OnEnable () {
		motor.MovementDirection = Vector3.right;
		motor.Move = true;
	}

	void Update () {
		motor.MovementDirection = new Vector3(1, motor.MovementDirection.y, 0);

		if(Input.GetButtonDown("Jump")) {
			motor.Jump = true;
		} else if(Input.GetButtonUp("Jump")) {
			motor.Jump = false;
		}

		if(motor.IsGrounded) {
			index = 0;
		}
		
		// Example: with jumpCount 2, index 0 and 1 are usable; after the second jump is Done and
		// released, index becomes 2 and no further jump motor is enabled until grounded.
		if(jumpCount <= index) {
			return;
		}

		JumpMovementMotor jump = jumps[index];
		
		if(jump.Done && !motor.Jump) {
			index ++;
		}
		
		// A jump fires only while the button is held and its motor is idle and not Done; a press
		// made in the air raises OnJumpAgain first.
		if(!jump.Done && motor.Jump && !jump.enabled) {
			if(!motor.IsGrounded && OnJumpAgain != null) {
				OnJumpAgain();
			}
			
			GameManager.PlayerJump(motor.IsGrounded, motor.cachedTransform.position, index);
			
			jump.enabled = true;
		}
	}

	void OnDisable ()
	{
		motor.rigidbody.velocity = Vector3.zero;
		motor.Move = false;
	}

	void OnDestroy ()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameModeChanged -= OnGameModeChanged;
		GameCycle.OnGameReset -= OnGameReset;
		GameCycle.OnGameOver -= OnGameOver;
		GameContentManager.OnJumpButton -= OnJumpPress;

		GameManager.OnHeadphoneCollected -= OnHeadphoneCollected;
		GameManager.OnBootsCollected -= OnBootsCollected;
		
		health.OnRevived -= OnRevived;
		health.OnDeath -= OnDeath;
	}
	
	void OnGameInit (GameMode gameMode)
	{
		enabled = true;
		
		if (gameMode == GameMode.Normal) {
			GameContentManager.OnJumpButton += OnJumpPress;
		}
	}

	void OnGameModeChanged (GameMode gameMode)
	{
		if (gameMode == GameMode.Normal) {
			GameContentManager.OnJumpButton += OnJumpPress;
		}
	}

	void OnGameReset ()
	{
		GameContentManager.OnJumpButton -= OnJumpPress;
		Start ();
	}

	void OnHeadphoneCollected ()
	{
		motor.Jump = false;
	}

	void OnBootsCollected ()
	{
		motor.Jump = false;
	}

	void OnRevived (WayToDeath wayToDeath) {
		Start ();
	}

	private void OnGameOver () {
		enabled = false;
		GameContentManager.OnJumpButton -= OnJumpPress;
	}

	public void OnJumpPress(bool press) {
		motor.Jump = press;
	}

	private void OnDeath(WayToDeath wayToDeath) {
		enabled = false;
	}
}
