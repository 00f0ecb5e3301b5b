using UnityEngine;

/// <summary>
/// The sound effects setting, kept across launches in PlayerPrefs under "FX".
/// </summary>
public static class FXManager {
	
	public static bool IsOn() {
		return PlayerPrefs.GetInt("FX", 1) == 1;
	}
	
	public static void ToggleOnOff() {
		PlayerPrefs.SetInt("FX", IsOn() ? 0 : 1);
	}
}
