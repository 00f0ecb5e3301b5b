/*
 * Fires a single fixed-height jump: enabling sets the body's vertical velocity to sqrt(2·g·height)
 * and turns the component off at once. Disabling while airborne marks it done, so later enables
 * are refused until the motor's OnGrounded event clears the flag.
 */
using UnityEngine;

public class BasicJumpMovementMotor : JumpMovementMotor {

	public MovementMotor motor;
	public float height;
	[HideInInspector]
    public Vector3 jumpVelocity;

	void Awake () {
        jumpVelocity = motor.cachedTransform.up * Mathf.Sqrt(2 * height * -Physics.gravity.y);
        motor.OnGrounded += OnGrounded;
    }

    void OnDestroy () {
		motor.OnGrounded -= OnGrounded;
    }

    void OnEnable () {
        if(done) {
            enabled = false;
            return;
        }

        Vector3 velocityChange = new Vector3(0f, jumpVelocity.y - motor.rigidbody.velocity.y, 0f);
        motor.rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        
        enabled = false;
    }

    void OnDisable () {
        done = motor.IsGrounded == false;
    }

    void OnGrounded () {
        done = false;
    }
}
