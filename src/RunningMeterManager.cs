using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Metres run over all runs. Finished runs are kept in PlayerPrefs; the run being played counts
/// on top of them until CollectableManager keeps it at game over.
/// </summary>
public static class RunningMeterManager {
	
	private const string KEY = "RunningMeters";
	
	private static bool runKept;
	
	public static int RunningMeters {
		get { return Kept + (runKept ? 0 : GameManager.Distance); }
	}
	
	/// <summary>
	/// The place of the next collectable to unlock in CollectableManager.AllCollectables, which is
	/// in metre order; the count of them once all are unlocked.
	/// </summary>
	public static int Index {
		get {
			int meters = RunningMeters;
			int index = 0;
			foreach (Collectable collectable in CollectableManager.AllCollectables) {
				if (collectable.meters <= meters) {
					index++;
				}
			}
			return index;
		}
	}
	
	internal static int Kept {
		get { return PlayerPrefs.GetInt(KEY, 0); }
	}
	
	internal static void StartRun() {
		runKept = false;
	}
	
	/// <summary>
	/// Keeps the run's distance once; later calls wait for the next run.
	/// </summary>
	internal static void KeepRun() {
		if (runKept) {
			return;
		}
		PlayerPrefs.SetInt(KEY, RunningMeters);
		runKept = true;
	}
}
