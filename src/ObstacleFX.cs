/*
 * Spawns a broken-obstacle particle effect when the sibling ObstacleCollision reports the obstacle
 * broken.
 */
using UnityEngine;

public class ObstacleFX : MonoBehaviour {
    public GameObject brokenParticles;
    public Vector3 brokenParticlesOffset = new Vector3 (0f, 0.5f, -2f);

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
        ObstacleCollision obCollision = GetComponent<ObstacleCollision>();
        obCollision.OnObstacleBroken += OnObstacleBroken;
    }

    void OnObstacleBroken () {
        Vector3 pos = cachedTransform.position + brokenParticlesOffset;
        // The offset is in world space, by default half a unit up and two units back along z.
        Instantiate(brokenParticles, pos, brokenParticles.transform.rotation);
    }
}
