/*
 * While enabled, shows the trail and the color flasher for the invincibility power-up and hides
 * them on disable. A dash turns the effect off, and its end restores the effect only if the
 * power-up is still enabled. Each character selection points the flasher at that character's
 * skinned mesh material.
 */
using UnityEngine;

public class InvincibilityFX : PowerUpFX {
    public PlayerMesh playerMesh;

    public GameObject trailRenderer;

    public PingPongColor colorChanger;

    public Dash dash;

    protected override void Awake () {
        base.Awake();

        playerMesh.OnSelectMesh += OnSelectMesh;
        dash.OnEnabled += OnDashEnabled;
        dash.OnDisabled += OnDashDisabled;
    }

    protected override void OnDestroy () {
        base.OnDestroy();

        playerMesh.OnSelectMesh -= OnSelectMesh;
        dash.OnEnabled -= OnDashEnabled;
        dash.OnDisabled -= OnDashDisabled;
    }

    void OnEnable () {
        trailRenderer.gameObject.active = true;
        colorChanger.gameObject.active = true;
    }

    void OnDisable () {
        if(trailRenderer)
        trailRenderer.gameObject.active = false;
        if(colorChanger)
            colorChanger.gameObject.active = false;
    }

    void OnSelectMesh (GameObject charMesh) {
        colorChanger.material = charMesh.GetComponentInChildren<SkinnedMeshRenderer>().material;
    }

    void OnDashEnabled () {
        enabled = false;
    }

    void OnDashDisabled () {
        if(powerUp.enabled) enabled = true;
    }
}
