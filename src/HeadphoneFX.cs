/*
 * Shows the headphone mesh and its particles while the charged power-up effect is enabled, with
 * the particles following the power-up's using state. A dash turns the whole effect off, and when
 * the dash ends it returns only if the power-up is still enabled.
 */
using UnityEngine;

public class HeadphoneFX : ChargedPowerUpFX {
    public GameObject particles, mesh;

    public Dash dash;

    protected override void Awake () {
        base.Awake();

        dash.OnEnabled += OnDashEnabled;
        dash.OnDisabled += OnDashDisabled;
    }

    protected override void OnDestroy () {
        base.OnDestroy();

        dash.OnEnabled -= OnDashEnabled;
        dash.OnDisabled -= OnDashDisabled;
    }

    void OnEnable () {
        particles.SetActiveRecursively((powerUp as ChargedPowerUp).UsingEffect);
        mesh.active = true;
    }
    void OnDisable () {
        if(particles) particles.SetActiveRecursively(false);
        if(mesh) mesh.active = false;
    }

    protected override void OnUsing(bool active) {
        particles.SetActiveRecursively(active);
    }

    void OnDashEnabled () {
        enabled = false;
    }

    void OnDashDisabled () {
        enabled = powerUp.enabled;
    }
}
