using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TutorialFreeJumps : MonoBehaviour {
	public MoveController moveController;

	void OnTriggerEnter (Collider other) {
		if(!other.CompareTag("Player")) {
			return;
		}

		// Passes jump presses to the runner once the player enters, until Normal mode.
		GameContentManager.OnJumpButton += moveController.OnJumpPress;

		// Not removed here, so each entry adds another subscription.
		GameCycle.OnGameModeChanged += OnGameModeChanged;
	}

	void OnGameModeChanged (GameMode gameMode) {
		if(gameMode == GameMode.Normal) {
			GameContentManager.OnJumpButton -= moveController.OnJumpPress;
		}
	}
}
