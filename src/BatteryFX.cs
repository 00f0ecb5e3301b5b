/*
 * Spawns a particle effect when the Battery component on the same object reports collection. The
 * effect appears at this object's position plus a configurable offset and uses the prefab's own
 * rotation.
 */
using UnityEngine;

public class BatteryFX : MonoBehaviour
{
    public GameObject collectedParticles;
    public Vector3 collectedParticlesOffset = new Vector3(0f, 0.5f, -2f);
    protected Transform _cachedTransform;
    public Transform cachedTransform
    {
        get
        {
            return (!_cachedTransform) ? _cachedTransform = transform : _cachedTransform;
        }
    }

    void Awake()
    {
        GetComponent<Battery>().OnBatteryCollected += OnBatteryCollected;
    }

    void OnBatteryCollected()
    {
        Vector3 position = cachedTransform.position + collectedParticlesOffset;
        Instantiate(collectedParticles, position, collectedParticles.transform.rotation);
    }
}
