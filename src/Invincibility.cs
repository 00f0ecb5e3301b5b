/*
 * Keeps Health invincible while enabled, counting time down each frame and disabling itself at
 * zero.
 */
using UnityEngine;

public class Invincibility : PowerUp {
	public Health health;
	public float time = 5;
	
	protected override void OnEnable () {
		base.OnEnable ();

		health.Invincible = true;
	}
	
	protected override void OnDisable () {
		base.OnDisable ();

		health.Invincible = false;
	}

	void Update () {
		if((time -= Time.deltaTime) <= 0) {
			time = 0;
			enabled = false;
		}
	}
}
