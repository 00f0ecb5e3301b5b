/*
 * Plays a hit effect. Each damage event spawns particles parented to the player and enables the
 * component, which shows the color flasher and counts down. When the countdown reaches zero, the
 * component disables itself and hides the flasher. A game reset or game over cuts the flash short.
 */
using UnityEngine;

public class HealthFX : MonoBehaviour {
    public GameObject particles;
    public float time = 2f;
    public Vector3 particlesOffset;

    public Health health;
    public PlayerMesh playerMesh;
    public PingPongColor colorChanger;

    protected Transform _cachedTransform;
    public Transform cachedTransform {
        get {
            if(_cachedTransform == null) { 
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    public float timeToWait = 0f;

    void Awake () {
        GameCycle.OnGameReset += OnGameReset;
        GameCycle.OnGameOver += OnGameOver;

        playerMesh.OnSelectMesh += OnSelectMesh;
        health.OnDamage += OnHit;
    }

    void OnDestroy () {
        GameCycle.OnGameReset -= OnGameReset;
        GameCycle.OnGameOver -= OnGameOver;

        playerMesh.OnSelectMesh -= OnSelectMesh;
        health.OnDamage -= OnHit;
    }

    void Update() {
        // Counts down by frame time; with time 2, a single hit flashes for about two seconds.
        timeToWait -= Time.deltaTime;
        if(timeToWait <= 0f) {
            enabled = false;
        }
    }

    void OnEnable () {
        // OnDisable leaves the timer at 0, so this starts a full flash; a hit while already
        // flashing is extended in OnHit, e.g. 0.5 left plus 2 gives 2.5.
        timeToWait += time;
        colorChanger.gameObject.active = true;
    }

    void OnDisable() {
        timeToWait = 0f;
        if(colorChanger)
                colorChanger.gameObject.active = false;
    }

    void OnSelectMesh (GameObject charMesh) {
        // Points the flasher's material at the selected character's skinned mesh material.
        colorChanger.material = charMesh.GetComponentInChildren<SkinnedMeshRenderer>().material;
    }

    void OnGameOver () {
        enabled = false;
    }

    void OnGameReset () {
        enabled = false;
    }

    void OnHit () {
        // particlesOffset is added in world space, so it does not rotate with the player.
        Vector3 pos = cachedTransform.position + particlesOffset;
        GameObject newParticles = (GameObject) Instantiate(particles, pos, particles.transform.rotation);
        newParticles.transform.parent = cachedTransform;
        // A hit while flashing extends the countdown; otherwise enabling starts it through OnEnable.
        if(enabled)
            timeToWait += time;
        enabled = true;
    }
}
