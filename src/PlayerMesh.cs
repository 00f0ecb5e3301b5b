/*
 * Chooses and swaps the player's character model. Awake takes the character from the selection
 * screen when one is set, indexes the mesh configs by name and collects the instance IDs of
 * transforms that activation changes must skip. Game init then activates the chosen model and
 * announces it through OnSelectMesh. A death from running out of lives swaps the model for a
 * spawned ragdoll, and a revive reactivates the playable model and destroys the ragdoll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMesh : MonoBehaviour {
    public event Action<GameObject> OnSelectMesh;

    public CharacterName chosenName;
    public Transform[] transformsToIgnore;
    public MeshConfig[] meshConfigs;
    public Health health;
    Dictionary<CharacterName, MeshConfig> dictionary;
    MeshConfig chosen;
    int[] ignoreListIDs;

    [Serializable]
    public class MeshConfig {
        public CharacterName name;
        public GameObject playable, ragdoll;
        GameObject ragdollInstance;
        SkinnedMeshRenderer renderer;

        public bool Visible {
            set {
                // Looks up the renderer on first use and caches it; with no playable object the
                // setter does nothing.
                if(!renderer && playable) {
                    renderer = playable.GetComponentInChildren<SkinnedMeshRenderer>();
                }
                if(renderer) {
                    renderer.enabled = value;
                }
            }
        }

        public Transform GetBone (string bonePath) {
            return playable.transform.FindChild(bonePath);
        }

        public void ChangeToPlayable(int[] ignoreList) {
            playable.transform.SetActiveRecursivelyIgnore(ignoreList, true);
            Destroy(ragdollInstance);
        }

        public void ChangeToRagdoll(int[] ignoreList) {
            playable.transform.SetActiveRecursivelyIgnore(ignoreList, false);
            // The ragdoll is spawned at the playable model's position and rotation, and the
            // instance is kept so a later ChangeToPlayable or DesactiveAll destroys it.
            ragdollInstance = (GameObject) Instantiate(ragdoll, playable.transform.position, playable.transform.rotation);
        }

        public void DesactiveAll (int[] ignoreList) {
            playable.transform.SetActiveRecursivelyIgnore(ignoreList, false);
            if(ragdollInstance) {
                Destroy(ragdollInstance);
            }
        }
    }

    void Awake () {
        // When the selection is -1, the inspector's chosenName stays.
        int playerSelected = PlayerSelection.PlayerSelected;

        if(playerSelected != -1) {
            chosenName = (CharacterName) playerSelected;
        }

        dictionary = new Dictionary<CharacterName, MeshConfig>();
        foreach(MeshConfig mesh in meshConfigs) {
            // Dictionary.Add throws on a duplicate key, so each config needs a distinct character
            // name.
            dictionary.Add(mesh.name, mesh);
        }

        ignoreListIDs = new int[transformsToIgnore.Length];
        for(int i = 0; i < transformsToIgnore.Length; i++) {
            ignoreListIDs[i] = transformsToIgnore[i].GetInstanceID();
        }

        GameCycle.OnGameInit += OnGameInit;

        health.OnRevived += OnRevived;
        health.OnDeath += OnDeath;
    }

	void OnDestroy () {
        GameCycle.OnGameInit -= OnGameInit;
        health.OnRevived -= OnRevived;
        health.OnDeath -= OnDeath;
	}

    void OnGameInit (GameMode gameMode) {
        SetCharacter(chosenName);
    }

    void OnRevived (WayToDeath wayToDeath) {
        chosen.ChangeToPlayable(ignoreListIDs);
    }

    public void SetCharacter (CharacterName name) {
        if(chosen != null) {
            chosen.DesactiveAll(ignoreListIDs);
        }
        // The indexer throws if no config has this name.
        chosen = dictionary[name];
        chosen.ChangeToPlayable(ignoreListIDs);

        chosenName = name;
        if(OnSelectMesh != null) {
            OnSelectMesh(chosen.playable);
        }
    }

    public Transform GetBone (string bonePath) {
        return chosen.GetBone(bonePath);
    }

    public bool Visible {
        set {
            this.chosen.Visible = value;
        }
    }

    public void ChangeToRagdoll() {
        chosen.ChangeToRagdoll(ignoreListIDs);
    }

    void OnDeath(WayToDeath wayToDeath) {
        if(wayToDeath == WayToDeath.NoLives) {
            ChangeToRagdoll();
        }
    }

}
