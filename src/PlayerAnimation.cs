/*
 * Drives the player's Animation component from movement events. Run loops on the ground, upwards
 * plays on a jump, and downwards cross-fades in at the jump's peak or when falling. A second jump
 * plays flip and then downwards. Takeoff, flip, landing and rolling play once; every other clip
 * loops.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour 
{
	public AnimationClip run,
		takeoff,
		upwards,
		flip,
		downwards,
		landing,
		rolling;

	public MovementMotor motor;
	public MoveController moveController;

	Animation animationComponent;
	string lastAnimation;

	void Awake()
	{
		animationComponent = animation;
		animationComponent.wrapMode = WrapMode.Loop;
		animationComponent[takeoff.name].wrapMode = WrapMode.Once;
		animationComponent[flip.name].wrapMode = WrapMode.Once;
		animationComponent[landing.name].wrapMode = WrapMode.Once;
		animationComponent[rolling.name].wrapMode = WrapMode.Once;

		motor.OnGrounded += OnGrounded;
		motor.OnJumping += OnJumping;
		motor.OnFalling += OnFalling;
		motor.OnJumpClimax += OnJumpClimax;

		moveController.OnJumpAgain += OnJumpAgain;

		FloorTransition.OnBegin += OnTransitionBegin;
		FloorTransition.OnEnd += OnTransitionEnd;
	}

	void OnEnable()
	{
		animationComponent.Play(run.name);
	}

	void OnDestroy()
	{
		motor.OnGrounded -= OnGrounded;
		motor.OnJumping -= OnJumping;
		motor.OnFalling -= OnFalling;
		motor.OnJumpClimax -= OnJumpClimax;

		moveController.OnJumpAgain -= OnJumpAgain;

		FloorTransition.OnBegin -= OnTransitionBegin;
		FloorTransition.OnEnd -= OnTransitionEnd;
	}

	void OnGrounded()
	{
		Vector3 velocity = motor.rigidbody.velocity;

		// A non-negative vertical speed at touchdown goes straight to run with no landing clip.
		if (velocity.y >= 0)
		{
			animationComponent.Play(run.name, PlayMode.StopAll);	
			return;
		}

		// Example: touching down at -15 plays landing, and at -22 or -30 plays rolling. Either
		// clip is followed by a half-second cross-fade back to run once it finishes.
		string landingAnimation = (velocity.y > -22) ? landing.name : rolling.name;
		animationComponent.Play(landingAnimation, PlayMode.StopAll);
		animationComponent.CrossFadeQueued(run.name, 0.5f, QueueMode.CompleteOthers);
	}

	void OnJumping()
	{
		animationComponent.Play(upwards.name, PlayMode.StopAll);
	}

	void OnJumpClimax()
	{
		animationComponent.CrossFade(downwards.name);
	}

	void OnFalling()
	{
		animationComponent.CrossFade(downwards.name);
	}

	void OnJumpAgain()
	{
		animationComponent.Stop();
		animationComponent.Play(flip.name, PlayMode.StopAll);
		animationComponent.PlayQueued(downwards.name, QueueMode.CompleteOthers);
	}

	void OnTransitionBegin()
	{
	}

	void OnTransitionEnd()
	{
	}
}
