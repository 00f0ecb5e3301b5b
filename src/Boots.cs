/*
 * A charged power-up that, while active, enables its collider and adds one jump, capped at the
 * number of jump motors; deactivating removes one but never goes below 1.
 */
using UnityEngine;

public class Boots : ChargedPowerUp {
	public MoveController moveController;
	
	protected override void ActiveEffect (bool active) {
		collider.enabled = active;

		if(active) {
			moveController.JumpCount = Mathf.Min(moveController.jumps.Count, ++moveController.JumpCount);
		} else {
			moveController.JumpCount = Mathf.Max(1, --moveController.JumpCount);
		}
	}
}
