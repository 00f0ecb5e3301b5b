/*
 * Drives a MovementMotor's rigidbody in FixedUpdate. It refreshes the grounded flag with a
 * downward raycast against the Platform layer, then, while the motor is set to move, pushes
 * velocity toward runVelocity. runVelocity is rebuilt from the motor's direction and speed change
 * events while this component is enabled.
 */
using UnityEngine;

public class FreeMovementMotor : MonoBehaviour {
	
	public MovementMotor motor;

	private Vector3 runVelocity;
	private int platformLayer;

	void Awake() {
		platformLayer = 1 << LayerMask.NameToLayer ("Platform");
	}

	void OnEnable () {
		motor.OnMovementDirectionChanged += OnMovementDirectionChanged;
		motor.OnSpeedChanged += OnSpeedChanged;
	}

	void OnDisable () {
		motor.OnMovementDirectionChanged -= OnMovementDirectionChanged;
		motor.OnSpeedChanged -= OnSpeedChanged;
	}


	void FixedUpdate () {		
		float rayDepth = motor.col.height/2;
		
		if(motor.IsGrounded) {
			// make sure we are really standing on the ground
			rayDepth += 0.2f;
		}

		// The ray starts at the capsule centre and reaches half its height, or 0.2 further once
		// grounded.
		motor.IsGrounded = Physics.Raycast(motor.cachedTransform.position + motor.col.center, -motor.cachedTransform.up, rayDepth, platformLayer);

		if(!motor.Move) {
			return;
		}
			
		if(motor.IsGrounded) {
			RaycastHit hit;
				
			Physics.Raycast(motor.cachedTransform.position + motor.col.center, -motor.cachedTransform.up, out hit, motor.col.height);

			// On ground, the target velocity follows the surface in the move direction; the
			// difference is capped at Speed, scaled by Smooth, and the gravity component along the
			// surface is cancelled so the body doesn't slide on slopes.
			Vector3 horizontalDirection = Vector3.Cross(hit.normal, motor.MovementDirection);
			Vector3 verticalDirection = Vector3.Cross(horizontalDirection, hit.normal);
			Vector3 trackVelocity = verticalDirection.normalized * runVelocity.magnitude;
			Vector3 antiGravity = Physics.gravity - Vector3.Dot(hit.normal, Physics.gravity) * hit.normal;
			Vector3 velChange = motor.Smooth * Vector3.ClampMagnitude(trackVelocity - motor.rigidbody.velocity, motor.Speed) - antiGravity;

			motor.rigidbody.AddForce(velChange, ForceMode.Acceleration);
		} else {
			Vector3 velChange = motor.Smooth * Vector3.ClampMagnitude(runVelocity - motor.rigidbody.velocity, motor.Speed);
			// In the air only horizontal velocity is steered; gravity alone handles y.
			velChange.y = 0;

			motor.rigidbody.AddForce(velChange, ForceMode.Acceleration);
		}
	}
	
	private void OnMovementDirectionChanged(Vector3 movementDirection) {
		runVelocity = movementDirection.normalized * motor.Speed;
	}
	
	private void OnSpeedChanged(float speed) {
		runVelocity = motor.MovementDirection.normalized * speed;
	}
}
