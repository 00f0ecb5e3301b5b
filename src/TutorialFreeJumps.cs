/*
 * When the player enters this trigger, the on-screen jump button starts driving MoveController;
 * that link is removed once the game switches to Normal mode, where MoveController subscribes
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TutorialFreeJumps : MonoBehaviour {
	public MoveController moveController;

	void OnTriggerEnter (Collider other) {
		if(!other.CompareTag("Player")) {
			return;
		}

		GameContentManager.OnJumpButton += moveController.OnJumpPress;

		// Removed again in Normal mode or when destroyed.
		GameCycle.OnGameModeChanged += OnGameModeChanged;
	}

	void OnGameModeChanged (GameMode gameMode) {
		if(gameMode == GameMode.Normal) {
			GameContentManager.OnJumpButton -= moveController.OnJumpPress;
			GameCycle.OnGameModeChanged -= OnGameModeChanged;
		}
	}

	void OnDestroy () {
		GameCycle.OnGameModeChanged -= OnGameModeChanged;
	}
}
