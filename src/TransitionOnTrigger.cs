/*
 * When the target tag enters this enabled trigger, it reports the elevator as used and then
 * advances to the next floor.
 */
using UnityEngine;

public class TransitionOnTrigger : MonoBehaviour 
{
	public string targetTag;
	public ExtensionActivator activator;
	
	void OnTriggerEnter(Collider other)
	{
		if (!collider.enabled ||
			other.gameObject.tag != targetTag) 
		{
			return;
		}
		FloorManager.ElevatorUsed(activator);
		FloorManager.ToNext();
	}
}
