using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's record, kept across launches in PlayerPrefs.
/// </summary>
public static class Profile {
	
	/// <summary>
	/// Raised with the new best distance when a finished run beats the stored one.
	/// </summary>
	public static event Action<int> OnNewBestRun;
	
	public static int GamesPlayed {
		get { return PlayerPrefs.GetInt("GamesPlayed", 0); }
		set { PlayerPrefs.SetInt("GamesPlayed", value); }
	}
	
	public static int BestRun {
		get { return PlayerPrefs.GetInt("BestRun", 0); }
	}
	
	/// <summary>
	/// The distances of the finished runs, oldest first. A new list on every read, so sorting it
	/// changes nothing stored.
	/// </summary>
	public static List<int> LatestDistances {
		get {
			string distances = PlayerPrefs.GetString("LatestDistances", "");
			return distances == "" ? new List<int>() : distances.Split(',').Select(int.Parse).ToList();
		}
	}
	
	/// <summary>
	/// True until the first game has been started.
	/// </summary>
	public static bool FirstGame {
		get { return GetBool("FirstGame", true); }
		set { SetBool("FirstGame", value); }
	}
	
	/// <summary>
	/// True until the log-in notice has been shown once.
	/// </summary>
	public static bool FirstNotification {
		get { return GetBool("FirstNotification", true); }
		set { SetBool("FirstNotification", value); }
	}
	
	public static bool HeadphoneCollected {
		get { return GetBool("HeadphoneCollected", false); }
		set { SetBool("HeadphoneCollected", value); }
	}
	
	public static bool BootsCollected {
		get { return GetBool("BootsCollected", false); }
		set { SetBool("BootsCollected", value); }
	}
	
	/// <summary>
	/// Records a finished run's distance (GameManager at game over, before the results screen reads
	/// BestRun). Equalling the best is not a new best.
	/// </summary>
	public static void RunFinished(int distance) {
		string distances = PlayerPrefs.GetString("LatestDistances", "");
		PlayerPrefs.SetString("LatestDistances", distances == "" ? distance.ToString() : distances + "," + distance);
		
		if(distance > BestRun) {
			PlayerPrefs.SetInt("BestRun", distance);
			if(OnNewBestRun != null)
				OnNewBestRun(distance);
		}
	}
	
	private static bool GetBool(string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}
	
	private static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
