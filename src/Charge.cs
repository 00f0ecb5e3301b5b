/*
 * Holds a battery level clamped to 0..maxCharge that drains one unit per second while at least one
 * consumer is registered and consumption isn't paused. Moving from empty to non-empty or back
 * raises OnWithCharge or OnWithoutCharge, and each set with a new value reports the filled
 * fraction to GameManager. A game reset reruns Start, which refills to initialCharge and unpauses.
 */
using UnityEngine;
using System;

public class Charge : MonoBehaviour {
	public float maxCharge;
	public float currentCharge;
	public float initialCharge = 10;
	
	private float delta = 1;
	
	private int consumerCount = 0;
	private bool consumptionPaused = false;

	public event Action OnWithCharge;
	public event Action OnWithoutCharge;

	public float CurrentCharge {
		get {
			return currentCharge;
		}

		set {
			if(currentCharge == value) {
				return;
			}

			float oldCharge = currentCharge;
			currentCharge = Mathf.Clamp(value, 0, maxCharge);

			// Events fire only on the empty edge; e.g. 0 to 3 raises OnWithCharge, while 3 to 2
			// raises neither.
			if(oldCharge == 0 && currentCharge > 0 && OnWithCharge != null) {
				OnWithCharge();
			} else if(oldCharge > 0 && currentCharge == 0 && OnWithoutCharge != null) {
				OnWithoutCharge();
			}

			GameManager.BatteryUpdated(currentCharge / maxCharge);
		}
	}

	public bool ConsumptionPaused {
		get {
			return consumptionPaused;
		}
		set {
			consumptionPaused = value;
		}
	}
	
	public float MaxCharge { get { return maxCharge; } }	
	
	void Awake () {
		GameCycle.OnGameReset += OnGameReset;
	}
	
	void OnDestroy () {
		GameCycle.OnGameReset -= OnGameReset;
	}
	
	void OnGameReset () {
		Start ();
	}
	
	void Start() {
		CurrentCharge = initialCharge;
		consumptionPaused = false;
	}
	
	void Update() {
		if(!consumptionPaused && CurrentCharge > 0 && consumerCount > 0) {
			CurrentCharge -= Time.deltaTime * delta;
		}
	}
	
	public void OnCharge(float amount) {
		if(amount == 0) {
			return;
		}
		
		CurrentCharge += amount;
	}
	
	public void Consume(bool consume) {
		consumerCount = consume ? ++consumerCount : --consumerCount;
	}
}
