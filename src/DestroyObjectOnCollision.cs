using UnityEngine;

/// <summary>
/// Destroys the game object when a contact with a specific tag is made.
/// </summary>
public class DestroyObjectOnCollision : MonoBehaviour
{
	/// <summary>
	/// The target tag that triggers the destruction.
	/// </summary>
	public string targetTag;

	private void OnCollisionEnter(Collision other)
	{
		// Only an exact tag match proceeds, and removal goes through Spawner.Destroy.
		if (other.collider.tag != targetTag) return;
		Spawner.Destroy(gameObject);
	}
}
