using UnityEngine;

/// <summary>
/// The GC portal player of this device. Only the login name is kept across launches (PlayerPrefs
/// "User_Name"); the rest lasts while the game runs.
/// </summary>
public class GCUserDetails
{
	private static GCUserDetails instance;

	public bool isLoggedIn;
	public bool skipLogin;
	public bool termsAccepted;
	public int gcPoints;

	public static GCUserDetails GetInstance() {
		if (instance == null)
			instance = new GCUserDetails();
		return instance;
	}

	public string GetGCLoginName() {
		return PlayerPrefs.GetString("User_Name");
	}
}
