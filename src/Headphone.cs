/*
 * A charged power-up whose effect just enables its collider while active.
 */
using UnityEngine;

public class Headphone : ChargedPowerUp {
	protected override void ActiveEffect (bool active) {
		collider.enabled = active;
	}
}
