/*
 * Forwards each new best run score raised by Profile to the leaderboard named "Score" for as long
 * as this object exists.
 */
using UnityEngine;

public class LeaderboardManager : MonoBehaviour {
	private static LeaderboardManager _instance;
	
	private static LeaderboardManager Instance {
		get {
			if(!_instance) {
				_instance = (LeaderboardManager)GameObject.FindObjectOfType(typeof(LeaderboardManager));
			}
			
			return _instance;
		}
	}

	void Awake () {
		Profile.OnNewBestRun += OnNewBestRun;
	}

	void OnDestroy () {
		Profile.OnNewBestRun -= OnNewBestRun;
	}

	void OnNewBestRun (int score) {
		Leaderboard.ReportScore("Score", score);
	}
}
