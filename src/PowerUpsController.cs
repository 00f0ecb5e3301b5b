/*
 * Entry point for granting power-ups: each method sets a parameter on the matching component and
 * enables it. Invincibility time and platform amount add to what remains, while dash distance is
 * replaced. Headphone and Boots are recorded in Profile, so OnGameInit re-enables them in later
 * games, and each of those pickups adds half of max charge.
 */
using UnityEngine;

public class PowerUpsController : MonoBehaviour {
	public Dash dash;
	public Invincibility invincibility;
	public PlatformExtension platformExtension;
	public Headphone headphone;
	public Boots boots;
	public Charge charge;

	void Awake () {
		GameCycle.OnGameInit += OnGameInit;
	}
	
	void OnDestroy () {
		GameCycle.OnGameInit -= OnGameInit;
	}

	void OnGameInit (GameMode gameMode) {
		if(Profile.HeadphoneCollected) {
			headphone.enabled = true;
		}
		
		if(Profile.BootsCollected) {
			boots.enabled = true;
		}
	}

	public void Dash(float distance) {
		dash.distance = distance;
		dash.enabled = true;
	}
	
	public void Invincibility(float time) {
		invincibility.time += time;
		invincibility.enabled = true;
	}
	
	public void PlatformExtension(int amount) {
		platformExtension.amount += amount;
		platformExtension.enabled = true;
	}
	
	public void Headphone() {
		Profile.HeadphoneCollected = true;
		headphone.enabled = true;
		charge.OnCharge(charge.MaxCharge / 2);
	}
	
	public void Boots() {
		Profile.BootsCollected = true;
		boots.enabled = true;
		charge.OnCharge(charge.MaxCharge / 2);
	}
}
