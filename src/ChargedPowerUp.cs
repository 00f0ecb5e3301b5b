/*
 * Base for power-ups that work only while a shared Charge has energy. Enabling registers a
 * consumer and turns the effect on if charge remains; disabling unregisters and turns it off.
 * Charge events toggle UsingEffect, whose setter calls the subclass's ActiveEffect and raises
 * OnUsing only when the value changes.
 */
using UnityEngine;
using System;

public abstract class ChargedPowerUp : PowerUp {
	public Charge charge;

	public event Action<bool> OnUsing;

	protected bool usingEffect;
	public bool UsingEffect {
		get {
			return usingEffect;
		}
		protected set {
			if(usingEffect == value) {
				return;
			}
			
			usingEffect = value;
			
			ActiveEffect(usingEffect);
			
			if(OnUsing != null) {
				OnUsing(usingEffect);
			}
		}
	}
	
	protected override void Awake () {
		base.Awake ();

		charge.OnWithCharge += OnWithCharge;
		charge.OnWithoutCharge += OnWithoutCharge;
	}
	
	protected override void OnDestroy () {
		base.OnDestroy ();
		
		charge.OnWithCharge -= OnWithCharge;
		charge.OnWithoutCharge -= OnWithoutCharge;
	}

	protected virtual void OnWithCharge () {
		if(enabled) {
			UsingEffect = true;
		}
	}

	protected virtual void OnWithoutCharge () {
		UsingEffect = false;
	}

	protected override void OnEnable () {
		base.OnEnable ();

		charge.Consume(true);

		if(charge.CurrentCharge > 0) {
			UsingEffect = true;
		}
	}

	protected override void OnDisable () {
		base.OnDisable ();

		charge.Consume(false);

		UsingEffect = false;
	}
	
	protected abstract void ActiveEffect(bool active);
}
