/*
 * A tutorial step that opens on entry, routes the jump button to the player and closes on the
 * first press; at the next landing it unhooks the player from the button and clears motor.Jump.
 */
using UnityEngine;

public class TutorialJumpStep : TutorialStep {
	public MoveController moveController;
	
	protected override void StepEnter () {
		base.StepEnter ();
		
		GameContentManager.OnJumpButton += OnJumpPress;
		GameContentManager.OnJumpButton += moveController.OnJumpPress;

		moveController.motor.OnGrounded += OnGrounded;
	}

	protected override void StepExit () {
		base.StepExit ();

		GameContentManager.OnJumpButton -= OnJumpPress;
	}
	
	void OnJumpPress(bool press) {
		if(press) {
			StepExit();
		}
	}

	void OnGrounded () {
		GameContentManager.OnJumpButton -= moveController.OnJumpPress;

		moveController.motor.OnGrounded -= OnGrounded;

		moveController.motor.Jump = false;
	}
}
