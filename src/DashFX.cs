/*
 * While enabled, shows the comet object and hides the player's mesh; disabling restores both.
 */
using UnityEngine;

public class DashFX : PowerUpFX {
    public GameObject comet;
    public PlayerMesh playerMesh;

    void OnEnable () {
        comet.SetActiveRecursively(true);
        playerMesh.Visible = false;
    }

    void OnDisable () {
        comet.SetActiveRecursively(false);
        playerMesh.Visible = true;
    }
}
