// Stand-in for the platform's online leaderboard service: keeps each board's best score for this
// launch and prints it.
using System.Collections.Generic;
using UnityEngine;

public static class Leaderboard {
	
	private static Dictionary<string, int> best = new Dictionary<string, int>();
	
	public static void ReportScore(string board, int score) {
		int previous;
		if(!best.TryGetValue(board, out previous) || score > previous) {
			best[board] = score;
		}
		Debug.Log("[Leaderboard] " + board + " best: " + best[board]);
	}
	
	public static void Open(string board) {
		int score;
		Debug.Log("[Leaderboard] " + board + ": " + (best.TryGetValue(board, out score) ? "best " + score : "no scores"));
	}
}
