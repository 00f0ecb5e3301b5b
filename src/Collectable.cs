using UnityEngine;

/// <summary>
/// A reward unlocked once the metres run over all runs reach its mark.
/// </summary>
public class Collectable : MonoBehaviour {
	
	public enum Category {
		Fact,
		Picture,
		Soundtrack,
		Wallpaper
	}
	
	public string id;
	public Category type;
	public string icon;
	public int meters;
	
	public Category Type {
		get { return type; }
	}
	
	/// <summary>
	/// The sprite shown for it on the HUD.
	/// </summary>
	public string Icon {
		get { return icon; }
	}
	
	public bool Completed {
		get { return RunningMeterManager.RunningMeters >= meters; }
	}
}
