using UnityEngine;

/// <summary>
/// Bought level by level. Level indexes the level arrays of DashOnTrigger, ExtraNotesOnTrigger,
/// InvincibilityOnTrigger and PlatformExtensionBox, so those need maxLevel + 1 entries.
/// </summary>
public class UpgradableItem : Item {
	
	public int maxLevel;
	
	public int Level {
		get { return PlayerPrefs.GetInt(name + ".Level", 0); }
	}
	
	public override bool Acquire() {
		if(Level >= maxLevel) {
			return false;
		}
		PlayerPrefs.SetInt(name + ".Level", Level + 1);
		return true;
	}
}
