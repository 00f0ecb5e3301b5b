using UnityEngine;

/// <summary>
/// The music setting, kept across launches in PlayerPrefs under "Music".
/// </summary>
public static class MusicManager {
	
	public static bool IsOn() {
		return PlayerPrefs.GetInt("Music", 1) == 1;
	}
	
	public static void ToggleOnOff() {
		PlayerPrefs.SetInt("Music", IsOn() ? 0 : 1);
	}
}
