/*
 * Base for power-ups whose active state is the component's enabled flag. Enabling and disabling
 * notify GameManager with powerUpName and raise OnEnabled or OnDisabled. Player death and game
 * reset disable it, and game init reruns Start; the subclass overrides in these files call base
 * first so these steps still happen.
 */
using UnityEngine;
using System;

public abstract class PowerUp : MonoBehaviour {
	public PowerUpName powerUpName;

	public event Action OnEnabled;
	public event Action OnDisabled;

	protected virtual void Awake() {
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameReset += OnGameReset;
		GameManager.OnPlayerDeath += OnPlayerDeath;
	}

	protected virtual void Start() {
	}

	protected virtual void OnDestroy () {
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameReset -= OnGameReset;
		GameManager.OnPlayerDeath -= OnPlayerDeath;
	}
	
	protected virtual void OnEnable() {
		GameManager.PowerUpEnabled(powerUpName);

		if(OnEnabled != null) {
			OnEnabled();
		}
	}

	protected virtual void OnDisable() {
		GameManager.PowerUpDisabled(powerUpName);

		if(OnDisabled != null) {
			OnDisabled();
		}
	}

	protected virtual void OnPlayerDeath (int distance) {
		enabled = false;
	}

	protected virtual void OnGameReset () {
		enabled = false;
	}

	protected virtual void OnGameInit (GameMode gameMode) {
		Start ();
	}
}
