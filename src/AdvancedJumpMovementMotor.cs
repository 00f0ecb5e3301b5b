/*
 * Drives a variable-height jump. Each enable records the start position, and each physics step
 * then holds the body's upward velocity at the launch speed until the climb passes the target
 * height; after that the component disables itself. Holding jump longer raises the target between
 * minHeight and maxHeight. Disabling in the air sets done, which blocks re-enabling until the
 * motor reports grounding.
 */
using UnityEngine;

public class AdvancedJumpMovementMotor : JumpMovementMotor {

    public MovementMotor motor;
    public float minHeight, minInputTime, maxHeight, maxInputTime;

    Vector3 jumpVelocity;
    Vector3 initialPosition;
    float height;
    float elapsedTime;
    bool continueGoingUp, goUp;

    void Awake () {
        // Launch speed is sqrt(2·g·minHeight), enough to rise minHeight unaided; for example,
        // minHeight 2 with gravity -9.81 gives about 6.26.
        jumpVelocity = motor.cachedTransform.up * Mathf.Sqrt(2 * minHeight * -Physics.gravity.y);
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

        initialPosition = motor.cachedTransform.position;
        height = maxHeight;
        elapsedTime = 0;
        continueGoingUp = true;
        goUp = true;
    }

    void FixedUpdate () {
        if(continueGoingUp) {
            if(motor.Jump) {
                elapsedTime += Time.deltaTime;
            } else {
                height = Mathf.Lerp(minHeight, maxHeight, Mathf.InverseLerp(minInputTime, maxInputTime, elapsedTime));
            }

            continueGoingUp = motor.Jump;
        }

        // The climb stops at height minus minHeight because the launch speed still carries the
        // body about minHeight higher.
        goUp = goUp && (motor.cachedTransform.position - initialPosition).y <= height - minHeight;

        if(goUp) {
            Vector3 velocityChange = new Vector3(0f, jumpVelocity.y - motor.rigidbody.velocity.y, 0f);
            motor.rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        }

        if(!goUp) {
            enabled = false;
        }

    }

    void OnDisable () {
        done = motor.IsGrounded == false;
    }

    void OnGrounded () {
        done = false;
    }
}
