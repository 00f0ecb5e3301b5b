/*
 * Mirrors the assigned power-up's enable and disable events onto this component's enabled flag, so
 * subclasses react through OnEnable and OnDisable.
 */
using UnityEngine;

public abstract class PowerUpFX : MonoBehaviour {
    public PowerUp powerUp;

    protected virtual void Awake () {
        powerUp.OnEnabled += EnableMe;
        powerUp.OnDisabled += DisableMe;
    }

    protected virtual void OnDestroy () {
        powerUp.OnEnabled -= EnableMe;
        powerUp.OnDisabled -= DisableMe;
    }

    protected void EnableMe () {
        enabled = true;
    }

    protected void DisableMe () {
        enabled = false;
    }
}
