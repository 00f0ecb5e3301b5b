/*
 * When a collider with the target tag enters, it optionally spawns an effect at this object's
 * position plus fxOffset. The effect is parented to the entering object, and the collection is
 * reported to GameManager.
 */
using UnityEngine;

public class SpecialBoxCollected : MonoBehaviour 
{
	public string targetTag;
	public GameObject fx;
	public Vector3 fxOffset;
	
	Transform _cachedTransform;
	Transform cachedTransform { get { return (_cachedTransform) ? _cachedTransform : _cachedTransform = transform; } }
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != targetTag) 
		{
			return;
		}
		if (fx)
		{
			GameObject go = (GameObject) Instantiate(fx, cachedTransform.position + fxOffset, fx.transform.rotation);
			go.transform.parent = other.collider.transform;
		}
		GameManager.SpecialBoxCollected();
	}
}
