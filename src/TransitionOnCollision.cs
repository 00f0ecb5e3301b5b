/*
 * Advances FloorManager to the next floor when an object with the target tag collides with this
 * one.
 */
using UnityEngine;

public class TransitionOnCollision : MonoBehaviour {
	public string targetTag;

	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.gameObject.tag != targetTag) 
		{
			return;
		}
		FloorManager.ToNext();
				
	}
}
