/*
 * Hands out textures in round-robin order: each Get returns the next one in the array and wraps
 * after the last. current starts at -1, so the first call returns index 0.
 */
using UnityEngine;

public class OutdoorManager : MonoBehaviour {
	
	private static OutdoorManager _instance;
	
	public Texture[] textures;
	
	private int current = -1;
	
	private static OutdoorManager Instance {
		get {
			if(_instance == null) {
				_instance = (OutdoorManager)FindObjectOfType(typeof(OutdoorManager));
			}
			
			return _instance;
		}
	}

	public static Texture Get() {
		Instance.current = (Instance.current + 1) % Instance.textures.Length;
		return Instance.textures[Instance.current];
	}
}
