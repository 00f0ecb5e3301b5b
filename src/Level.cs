/*
 * Holds one difficulty stage's inspector values behind getters: a mode name, the distance at which
 * the stage ends, a speed increase, spawn intervals and an elevator interval.
 */
using UnityEngine;

public class Level : MonoBehaviour {
	
	public static string EASY = "Easy";
	public static string MEDIUM = "Medium";
	public static string HARD = "Hard";
	public static string EXTREME = "Extreme";
	
	public string mode;
	public float distance;
	public float speedIncrease;
	public Range specialBoxInterval;
	public Range batteryInterval;
	public float elevatorInterval;
	
	/// <summary>
	/// Not serialized; LevelManager sets it in Awake from the level's position in its list.
	/// </summary>
	private int index;

	public string Mode {
		get {
			return mode;	
		}
	}
	
	public float Distance {
		get {
			return distance;
		}
	}
	
	public float SpeedIncrease {
		get {
			return speedIncrease;
		}
	}
	
	public int Index {
		get {
			return index;
		}
		
		set {
			index = value;
		}
		
	}
	
	public Range SpecialBoxInterval {
		get {
			return specialBoxInterval;
		}
	}
	
	public Range BatteryInterval {
		get {
			return batteryInterval;
		}
	}
	
	public float ElevatorInterval {
		get {
			return elevatorInterval;
		}
	}
}
