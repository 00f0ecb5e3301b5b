using UnityEngine;
using System;

using Jump = AdvancedMovementMotor.Jump;
using AdvancedJump = AdvancedMovementMotor.AdvancedJump;

/// <summary>
/// Runs along the ground slope, with a variable first jump and one extra jump in the air.
/// </summary>
public class AdvancedMovementMotor : MonoBehaviour {
    public event Action OnDoubleJump;

	private Range Height{
		get {
			return new Range (min.height, max.height);
		}
		set {
			min.height = value.min;
			max.height = value.max;
            // Launch speed is derived from min.height, so changing heights must go through this
            // setter.
            jumpVelocity = motor.cachedTransform.up * Mathf.Sqrt (2 * min.height * -Physics.gravity.y);
		}
	}

    public MovementMotor motor;
    public Bound min, max;

    Vector3 jumpVelocity, runVelocity;
    AdvancedJump firstJump;
    Jump secondJump;

    #region Unity methods

    void Awake () {
        this.Height = new Range (min.height, max.height);
        this.firstJump = new AdvancedJump();
        this.secondJump = new Jump();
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
        // Grounded if a ray from the collider center hits within half its height plus 0.1.
        motor.IsGrounded = Physics.Raycast(motor.cachedTransform.position + motor.col.center, -motor.cachedTransform.up, (motor.col.height/2) + 0.1f);
		ApplyRunningForces();
        ApplyJumpingForces();
	}

    #endregion

    void OnMovementDirectionChanged (Vector3 movementDirection) {
        runVelocity = movementDirection.normalized * motor.Speed;
    }

    void OnSpeedChanged (float speed) {
        runVelocity = motor.MovementDirection.normalized * speed;
    }

    void ApplyRunningForces () {
        if(!motor.Move)
            return;

        if(motor.IsGrounded) {
            // Calculate the velocity relative to the ground      
            RaycastHit hit;
            Physics.Raycast(motor.cachedTransform.position + motor.col.center, -motor.cachedTransform.up, out hit, motor.col.height);
            // RELATIVE RUNNING - Gets the size of the velocity (runVelocity.magnitude) in the direction of the movement (direction of the hit with the ground) 
            Vector3 actualRunningDirection = Vector3.Cross(hit.normal, motor.MovementDirection);
            // Projects the run direction onto the ground plane so slopes do not slow or launch the
            // runner.
            Vector3 relativeRunningDirection = Vector3.Cross(actualRunningDirection, hit.normal);
            Vector3 relativeRunningVelocity = relativeRunningDirection.normalized * runVelocity.magnitude;
            // Along-slope part of gravity, cancelled below so the player does not slide.
            Vector3 gravityForce = Physics.gravity - Vector3.Dot(hit.normal, Physics.gravity) * hit.normal;
            // Calculate the force to apply
            Vector3 velocityChange = motor.Smooth * Vector3.ClampMagnitude(relativeRunningVelocity - motor.rigidbody.velocity, motor.Speed) - gravityForce;
            motor.rigidbody.AddForce(velocityChange, ForceMode.Acceleration);
        } else {
            Vector3 velocityChange = motor.Smooth * Vector3.ClampMagnitude(runVelocity - motor.rigidbody.velocity, motor.Speed);
            // Airborne running never alters vertical speed, leaving jumps to gravity.
            velocityChange.y = 0;
            motor.rigidbody.AddForce(velocityChange, ForceMode.Acceleration);
        }
    }

    void ApplyJumpingForces () {
        // Calculate the required velocity for the second jump
        Vector3 velocityChange = new Vector3(0f, jumpVelocity.y - motor.rigidbody.velocity.y, 0f);

		// If the motor needs to jump, has the first jump available and is grounded.
		if (firstJump.canDoIt && motor.Jump && motor.IsGrounded) {
			firstJump.initialPosition = motor.cachedTransform.position;
			firstJump.height = max.height;
			firstJump.canDoIt = false;
            firstJump.goUp = true;
			// Marked airborne at once so the reset at the end does not undo the jump this step.
			motor.IsGrounded = false;
        }

		// If the motor is trying to jump, continue incrementing height
        if(firstJump.canStillGoUp) {
            if(motor.Jump) {
				firstJump.elapsedTime += Time.deltaTime;
			} else { 
			// The motor is not jumping anymore, interpolate the height depending on the amount of time the motor was pressing jump.
                firstJump.height = Mathf.Lerp(min.height, max.height, Mathf.InverseLerp(min.time, max.time, firstJump.elapsedTime));
			}

			firstJump.canStillGoUp = motor.Jump;
        }

		// Checks if the motor is still going up.
        firstJump.goUp = firstJump.goUp && (motor.cachedTransform.position - firstJump.initialPosition).y <= firstJump.height - min.height;
        if(firstJump.goUp) {
            motor.rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        }

		// The first jump is done if: 
		//  - it was already done
		//	 OR 
		//  - the motor is not able to do it anymore and can not go up anymore
		//	 OR 
		//  - the motor is not grounded and not trying to jump anymore.
		firstJump.done = firstJump.done || (firstJump.canDoIt == false && firstJump.canStillGoUp == false) || (motor.IsGrounded == false && motor.Jump == false);

		// Only one second jump per airtime; it sets vertical speed back to the launch value.
		if (secondJump.canDoIt && motor.Jump && firstJump.done) {
            secondJump.canDoIt = false;
            motor.rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

            if(OnDoubleJump != null) {
                OnDoubleJump();
            }

            secondJump.done = true;
        }

        // Landing restores both jumps.
        if(motor.IsGrounded) {
            firstJump = new AdvancedJump();
            secondJump = new Jump();
        }
    }

    [Serializable]
    public class Bound {
        public float height, time;
    }

    public class Jump {
        public bool canDoIt, done;

        public Jump() {
            canDoIt = true;
            done = false;
        }
    }

    [Serializable]
    public class AdvancedJump : Jump{
        public Vector3 initialPosition;
        public float elapsedTime, height;
        public bool canStillGoUp, goUp;

        public AdvancedJump () {
            elapsedTime = height = 0f;
            canStillGoUp = true;
            goUp = false;
        }
    }
}
