/*
 * Toggles the two boot meshes. Enabling the effect, or a dash ending while the power-up is still
 * enabled, shows them, and a dash start or a game reset hides them.
 */
using UnityEngine;

public class BootsFX : ChargedPowerUpFX {
    public GameObject leftMesh, rightMesh;

    public Dash dash;

    protected override void Awake () {
        base.Awake();

        GameCycle.OnGameReset += OnGameReset;

        dash.OnEnabled += OnDashEnabled;
        dash.OnDisabled += OnDashDisabled;
    }

    protected override void OnDestroy () {
        base.OnDestroy();

        GameCycle.OnGameReset -= OnGameReset;

        dash.OnEnabled -= OnDashEnabled;
        dash.OnDisabled -= OnDashDisabled;
    }

    void OnEnable () {
        ChangeState(true);
    }

    void OnGameReset () {
        ChangeState(false);
    }

    /// <summary>
    /// Empty override, so the charged power-up's use events change nothing here.
    /// </summary>
    protected override void OnUsing (bool active) { }

    void OnDashEnabled () {
        ChangeState(false);
    }

    void OnDashDisabled () {
        if(powerUp.enabled)
            ChangeState(true);
    }

    void ChangeState (bool enable) {
        leftMesh.SetActiveRecursively(enable);
        rightMesh.SetActiveRecursively(enable);
    }
}
