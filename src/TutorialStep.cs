/*
 * A trigger-based tutorial step: the player entering opens a dialog with text and can freeze time,
 * and StepExit restores time, closes the dialog and, for the last step, switches the game to
 * Normal mode.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public abstract class TutorialStep : MonoBehaviour {
	public UITutorialManager tutorialHud;
	public bool isTheLast;
	public bool freeze;
	public string text;

	void OnTriggerEnter (Collider other) {
		if(!other.CompareTag("Player")) {
			return;
		}

		if(freeze) {
			Time.timeScale = 0;
		}
		
		StepEnter ();
	}

	protected virtual void StepEnter() {
		tutorialHud.OpenDialog (text);
	}

	protected virtual void StepExit() {
		if(freeze) {
			Time.timeScale = 1;
		}

		if(isTheLast) {
			GameCycle.ChangeGameMode (GameMode.Normal);
		}

		tutorialHud.CloseDialog ();
	}
}
