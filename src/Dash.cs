/*
 * Takes the player off normal control and flies it toward a point near the top of the screen. Each
 * frame it casts a ray along downDirection for a landing point at least distance past the start x,
 * at least safetyDistance inside both ends of the current platform, on a surface facing mostly up.
 * It then flies down to that point and disables itself within 2 units above it, which restores
 * control, unpauses charge drain and starts a timed invincibility.
 */
using UnityEngine;

public class Dash : PowerUp {
	public float speed = 5;
	public float distance = 100;
	public float heightAtCamera = 0.9f;
	public float safetyDistance = 30;
	public GameplayCamera playerCamera;
	public Invincibility invincibility;
	public Charge charge;
	public float invincibilityTime;
	public Vector3 downDirection;

	private enum State { UP, DOWN };
	private State state;

	private Vector3 landingPosition = Vector3.zero;
	private float startPosition;
	private Collider[] landingColliders;
	private MovementMotor playerMotor;
	private MoveController playerMoveController;
	private PlatformPosition currentPlatformPosition;

	protected override void OnEnable ()
	{
		base.OnEnable ();
		
		playerMotor = GameManager.Player.GetComponent<MovementMotor>();
		playerMoveController = GameManager.Player.GetComponent<MoveController>();
		
		startPosition = playerMotor.cachedTransform.position.x;
		charge.ConsumptionPaused = true;
		
		downDirection.Normalize();
		
		playerMoveController.enabled = false;
		playerMoveController.rigidbody.isKinematic = true;
		
		state = State.UP;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		
		playerMoveController.enabled = true;
		playerMoveController.rigidbody.isKinematic = false;

		charge.ConsumptionPaused = false;
		invincibility.time = invincibilityTime;
		invincibility.enabled = true;
	}

	void Update () {		
		currentPlatformPosition = PlatformManager.CurrentPlatform.GetComponent<PlatformPosition>();
		
		Debug.DrawRay(playerMotor.cachedTransform.position, downDirection.normalized * 10);
		
		switch (state) {
			case State.UP:
				MoveUp();
				MoveUpTrigger();
				
				break;
			case State.DOWN:
				MoveDown();
				MoveDownTrigger ();

				break;
		}
	}
	
	void MoveUp () {
		// heightAtCamera is a fraction of screen height; e.g. 0.9 on a 1000-pixel screen targets y
		// = 900, centred horizontally, at the camera's z offset as depth.
		Vector3 toPosition = playerCamera.camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * heightAtCamera, playerCamera.offset.z));

		GoToPosition(toPosition);
	}
	
	void MoveUpTrigger () {
		RaycastHit hit;
				
		if(Physics.Raycast(playerMotor.cachedTransform.position, downDirection, out hit, Mathf.Infinity)) {
			float distanceToGo = hit.point.x - startPosition;
			
			if(distanceToGo < distance) {
				return;
			}

			if(currentPlatformPosition.WorldEnd().x - hit.point.x < safetyDistance) {
				return;
			}

			if(hit.point.x - currentPlatformPosition.WorldBegin().x < safetyDistance) {
				return;
			}
			
			// Rejects steep hits: a normal.y below 0.3 means the surface is closer to a wall than
			// a floor.
			if(hit.normal.y < 0.3f) {
				return;
			}

			landingPosition = hit.point;
			
			state = State.DOWN;
		}
	}
	
	void MoveDown () {
		GoToPosition(landingPosition);
	}
	
	void MoveDownTrigger () {
		if((playerMotor.cachedTransform.position.y - landingPosition.y) < 2) {
			enabled = false;
		}
	}

	void GoToPosition(Vector3 toPosition) {
		// Movement stays in the z = 0 plane, and each frame moves a fixed speed*deltaTime step
		// along the unit direction to the target.
		toPosition.z = 0;

		Vector3 verticalDirection = (toPosition - playerMotor.cachedTransform.position).normalized;
		
		playerMotor.cachedTransform.position += verticalDirection*speed*Time.deltaTime;
	}
}
