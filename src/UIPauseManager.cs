/*
 * Drives the pause screen: when its own camera becomes active it syncs the sound toggles and fills
 * mission slots from GameManager.Missions, hiding surplus slots. Buttons resume, restart or quit
 * through GameCycle, and quitting also loads the main menu scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPauseManager : MonoBehaviour {
	
	public List<UIMission> missions;
	
	public UIImageToggleButton fxButton;
	public UIImageToggleButton musicButton;
	
	/// <summary>
	/// Camera changes aimed at other screens are ignored.
	/// </summary>
	void OnCameraChanged(GameObject go) {
		if (this.gameObject != go) {
			return;
		}
		
		fxButton.isOn = FXManager.IsOn();
		musicButton.isOn = MusicManager.IsOn();
		
		// Update missions
		int i = 0;
		List<Mission> gameMissions = GameManager.Missions;
		for (i = 0; i < gameMissions.Count; i++) {
			missions[i].Mission = gameMissions[i];
		}
		
		for (; i < missions.Count; i++) {
			missions[i].HideMission();
		}
	}
	
	/// <summary>
	/// Performs the same refresh as OnCameraChanged, without the target check.
	/// </summary>
	void Back() {
		fxButton.isOn = FXManager.IsOn();
		musicButton.isOn = MusicManager.IsOn();
		
		// Update missions
		int i = 0;
		List<Mission> gameMissions = GameManager.Missions;
		for (i = 0; i < gameMissions.Count; i++) {
			missions[i].Mission = gameMissions[i];
		}
		
		for (; i < missions.Count; i++) {
			missions[i].HideMission();
		}
	}
	
	void Resume() {
		GameCycle.ResumeGame();
	}
	
	void Restart() {
		GameCycle.ResetGame();
	}
	
	void QuitGame() {
		GameCycle.QuitGame();
		Application.LoadLevel("MainMenuScene");
	}
	
	void ToggleMusic() {
		MusicManager.ToggleOnOff();
	}
	
	void ToggleSound() {
		FXManager.ToggleOnOff();
	}
	
	/// <summary>
	/// Pauses only a game that is running and not already paused.
	/// </summary>
	void OnApplicationPause() {
		if (GameCycle.playing && !GameCycle.paused) {
			GameCycle.PauseGame();
		}
	}
}
