using UnityEngine;

/// <summary>
/// Destroys the game object when a trigger with a specific tag is made.
/// </summary>
public class DestroyObjectOnTrigger : MonoBehaviour
{
	/// <summary>
	/// The target tag that triggers the destruction.
	/// </summary>
	public string targetTag;
	
	/// <summary>
	/// Destroys the parent, not the current object.
	/// </summary>
	public bool destroyParent;
	
	private void OnTriggerEnter(Collider other)
	{
		// The other object's tag must equal targetTag exactly.
		if (other.gameObject.tag != targetTag) return;
		// With destroyParent set, this object must have a parent transform.
		Spawner.Destroy(destroyParent ? transform.parent.gameObject : gameObject);
	}
}
