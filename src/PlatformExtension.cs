/*
 * A power-up that reveals extension pieces on queued platforms ahead of the player while enabled;
 * amount counts how many more may be shown. Each shown platform calls PlatformShown, which
 * decrements amount and disables the power-up at zero, and disabling also clears amount.
 */
using UnityEngine;

public class PlatformExtension : PowerUp {
	private static PlatformExtension _instance;

	public Transform playerTransform;
	public int amount;

	private static PlatformExtension Instance {
		get {
			if(!_instance) {
				_instance = (PlatformExtension)GameObject.FindObjectOfType(typeof(PlatformExtension));
			}
			
			return _instance;
		}
	}

	protected override void OnEnable () {
		base.OnEnable ();
		
		if(amount == 0) {
			enabled = false;
		}

		foreach(GameObject platformObj in PlatformManager.PlatformQueue) {
			PlatformPosition platformPosition = platformObj.GetComponent<PlatformPosition>();

			// Only platforms ending more than 1 unit past the player's x are considered.
			if(platformPosition.WorldEnd().x - 1 > playerTransform.position.x) {
				ExtensionActivator platformExtension = platformPosition.GetComponentInChildren<ExtensionActivator>();
				
				if(platformExtension && platformExtension.IsEmpty && AllowedToShow()) {
					platformExtension.ExtensionVisible(true);
				}
			}
		}
	}

	protected override void OnDisable () {
		base.OnDisable ();

		amount = 0;
	}

	public static bool AllowedToShow() {
		return Instance.enabled;
	}

	public static void PlatformShown() {
		Instance.amount--;

		if(Instance.amount == 0) {
			Instance.enabled = false;
		}
	}
}
