// Stand-in for the social network sharing service: prints the share request it is given.
using UnityEngine;

public static class Social {
	
	public static void Show(string name) {
		Debug.Log("[Social] share request: " + name);
	}
}
