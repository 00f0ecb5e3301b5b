/*
 * Spawns a landing particle effect after a double jump. The move controller's jump-again event
 * arms a flag, and the next grounded notification from the game manager clears it and spawns
 * particles at the offset position. Landings without a preceding double jump find the flag clear
 * and do nothing.
 */
using UnityEngine;

public class DoubleJumpFX : MonoBehaviour {
    public MoveController moveController;

    public GameObject particles;
    public float time = 2f;
    public Vector3 particlesOffset;

    bool onDoubleJump = false;

    protected Transform _cachedTransform;
    public Transform cachedTransform {
        get {
            if(_cachedTransform == null) {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    void Awake () {
        moveController.OnJumpAgain += OnJumpAgain;
        GameManager.OnPlayerGrounded += OnPlayerGrounded;
    }

    void OnDestroy () {
        moveController.OnJumpAgain -= OnJumpAgain;
        GameManager.OnPlayerGrounded -= OnPlayerGrounded;
    }

    void OnPlayerGrounded () {
        if(!onDoubleJump) 
            return;
        onDoubleJump = false;

        Vector3 pos = cachedTransform.position + particlesOffset;
        GameObject newParticles = (GameObject) Instantiate(particles, pos, particles.transform.rotation);
        // Parenting makes the particles follow the player until they are destroyed after time
        // seconds.
        newParticles.transform.parent = cachedTransform;
        Destroy(newParticles, time);
    }

    void OnJumpAgain () {
        onDoubleJump = true;
    }
}
