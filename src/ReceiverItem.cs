using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One receiver of a SignalSender: the object, the message sent to it and the delay before it is
/// sent. The coroutines run on the sender.
/// </summary>
[Serializable]
public class ReceiverItem
{
	public GameObject receiver;
	public string action = "OnSignal";
	public float delay;

	public ReceiverItem(GameObject receiver)
	{
		this.receiver = receiver;
	}

	public IEnumerator SendWithDelay(MonoBehaviour sender)
	{
		yield return new WaitForSeconds(delay);
		if (receiver)
		{
			receiver.SendMessage(action);
		}
	}

	public IEnumerator SendWithDelay(MonoBehaviour sender, object val)
	{
		yield return new WaitForSeconds(delay);
		if (receiver)
		{
			receiver.SendMessage(action, val);
		}
	}
}
