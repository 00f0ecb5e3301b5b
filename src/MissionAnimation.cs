using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The mission slots of the results screen: the run's missions, then a mark shown, one every
/// interval seconds, on each slot whose mission was completed. completedMarks holds one mark per
/// slot.
/// </summary>
[Serializable]
public class MissionAnimation : IAnimation {

	public List<UIMission> missions;
	public List<GameObject> completedMarks;
	public float interval = 0.5f;

	private List<Mission> gameMissions = new List<Mission> ();
	private List<Mission> activeMissions = new List<Mission> ();
	private bool done;

	public bool Done {
		get { return done; }
	}

	/// <summary>
	/// Shows the missions about to be played, none marked.
	/// </summary>
	public void Init (List<Mission> missions)
	{
		Fill (missions);
	}

	/// <summary>
	/// A run's mission that is no longer among the active ones was completed during the run.
	/// </summary>
	public IAnimation Update (List<Mission> gameMissions, List<Mission> activeMissions)
	{
		this.gameMissions = gameMissions;
		this.activeMissions = activeMissions;
		done = false;
		Fill (gameMissions);
		return this;
	}

	public IEnumerator Animate ()
	{
		for (int i = 0; i < gameMissions.Count; i++) {
			if (!activeMissions.Contains (gameMissions [i])) {
				float end = Time.time + interval;
				while (Time.time < end) {
					yield return null;
				}
				completedMarks [i].SetActiveRecursively (true);
			}
		}
		done = true;
	}

	public void Skip ()
	{
		for (int i = 0; i < gameMissions.Count; i++) {
			if (!activeMissions.Contains (gameMissions [i])) {
				completedMarks [i].SetActiveRecursively (true);
			}
		}
		done = true;
	}

	/// <summary>
	/// The missions list needs at least as many slots as there are missions.
	/// </summary>
	void Fill (List<Mission> list)
	{
		int i = 0;
		for (; i < list.Count; i++) {
			missions [i].Mission = list [i];
		}
		for (; i < missions.Count; i++) {
			missions [i].HideMission ();
		}
		foreach (GameObject mark in completedMarks) {
			mark.SetActiveRecursively (false);
		}
	}
}
