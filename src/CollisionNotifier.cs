/*
 * Forwards each collision on this object to every listener as an OnCollisionEnter message that
 * needs no receiver.
 */
using UnityEngine;

public class CollisionNotifier : MonoBehaviour {
	
	public GameObject[] listeners;
	
	private void OnCollisionEnter(Collision col) {
		foreach(GameObject go in listeners) {
			go.SendMessage("OnCollisionEnter", col, SendMessageOptions.DontRequireReceiver);
		}
	}
}
