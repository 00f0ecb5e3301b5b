/*
 * Backs the main menu: relays the music and sound toggles, quits the application, and opens the
 * Options and Credits screens through the MenuContentManager found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMainMenuManager : MonoBehaviour {

	public List<UIMission> missions;
	
	public UIImageToggleButton fxButton;
	public UIImageToggleButton musicButton;
	
	private MenuContentManager menuContentManager;
	
	void Awake() {
		menuContentManager = (MenuContentManager) FindObjectOfType(typeof(MenuContentManager));
	}
	
	void ToggleMusic() {	
		MusicManager.ToggleOnOff();
	}
	
	void ToggleSound() {
		FXManager.ToggleOnOff();
	}
	
	/// <summary>
	/// Fills mission slots in order from MissionManager.ActiveMissions and hides the rest, so
	/// active missions must not outnumber slots; the toggles are synced before the screen opens.
	/// </summary>
	private void ShowFirstScreen() {
		// Update missions
		int i = 0;
		List<Mission> activeMissions = MissionManager.ActiveMissions;
		for (i = 0; i < activeMissions.Count; i++) {
			missions[i].Mission = activeMissions[i];
		}
		
		for (; i < missions.Count; i++) {
			missions[i].HideMission();
		}
		
		fxButton.isOn = FXManager.IsOn();
		musicButton.isOn = MusicManager.IsOn();
		menuContentManager.SetScreen("Options", GetComponent<ContentStack>());
	}
	
	void Close() {
		Application.Quit();
	}
	
	void ShowSecondScreen() {
		menuContentManager.SetScreen("Credits", GetComponent<ContentStack>());
	}
}
