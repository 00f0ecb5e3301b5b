/*
 * Fills the missions screen with progress and active missions, and starts play. On the first game,
 * starting goes to the story screen instead of GameCycle.InitGame and clears Profile.FirstGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICurrentMissionsManager : MonoBehaviour
{
	public UILabel totalMissions;
	public List<UIMission> missions;
	public GameContentManager contentManager;

	private GameMode modeSelected;

	public GameMode ModeSelected {
		get {
			return modeSelected;
		}
	}

	void OnStartClicked ()
	{
		OnStartGameButton (GameMode.Normal);
	}

	void OnTutorialClicked ()
	{
		OnStartGameButton (GameMode.Tutorial);
	}

	void OnStoryClicked()
	{
		modeSelected = GameMode.Normal;

		if (Profile.FirstGame) {
			Profile.FirstGame = false;
		}
		contentManager.ChangeToStory ();
	}

	void OnStartGameButton (GameMode gameMode)
	{
		modeSelected = gameMode;
		
		if (Profile.FirstGame) {
			Profile.FirstGame = false;
			contentManager.ChangeToStory ();
		} else {
			GameCycle.InitGame (modeSelected);
		}
	}

	void OnCameraChanged (GameObject go)
	{
		int i = 0;
		if (this.gameObject != go) {
			return;
		}
		List<Mission> actives = MissionManager.ActiveMissions;
		List<Mission> totals = MissionManager.AllMissions;
		int completeds = 0;
		foreach (Mission m in totals) {
			if (m.Completed) {
				completeds++;
			}
		}
		// Counts completed missions over all missions; for example, 3 completed out of 10 gives
		// 3/10.
		totalMissions.text = completeds + "/" + totals.Count;
		// Active missions fill the first slots and the remaining slots are hidden, so there must
		// be no more active missions than slots.
		for (i = 0; i<actives.Count; i++) {
			missions [i].Mission = actives [i];
		}
		for (; i<missions.Count; i++) {
			missions [i].HideMission ();
		}


	}
}
