using UnityEngine;

/// <summary>
/// Bought once and kept, like the characters "player1" to "player3".
/// </summary>
public class PermanentItem : Item {
	
	public bool Purchased {
		get { return PlayerPrefs.GetInt(name + ".Purchased", 0) == 1; }
	}
	
	public override bool Acquire() {
		if(Purchased) {
			return false;
		}
		PlayerPrefs.SetInt(name + ".Purchased", 1);
		return true;
	}
}
