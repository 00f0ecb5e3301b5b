/*
 * Sends a signal to one or more ReceiverItem entries, running each receiver's delayed send as a
 * coroutine on the sending behaviour. With onlyOnce set, later sends are ignored until Reset
 * clears the fired flag.
 */
using System;
using UnityEngine;

[Serializable]
public class SignalSender
{
	private bool hasFired;
	public bool onlyOnce;
	public ReceiverItem[] receivers;

	public SignalSender(GameObject go, bool onlyOnce)
	{
		receivers = new ReceiverItem[1];
		receivers[0] = new ReceiverItem(go);
		this.onlyOnce = onlyOnce;
	}
	
	public SignalSender(ReceiverItem receiver, bool onlyOnce)
	{
		receivers = new ReceiverItem[1];
		receivers[0] = receiver;
		this.onlyOnce = onlyOnce;
	}

	public SignalSender(ReceiverItem[] receivers, bool onlyOnce)
	{
		this.receivers = receivers;
		this.onlyOnce = onlyOnce;
	}

	public void SendSignals(MonoBehaviour sender)
	{
		if (hasFired && onlyOnce) return;
		for (var i = 0; i < receivers.Length; i++)
		{
			// A send made while the sender's object is inactive starts no coroutines, but the
			// sender is still marked as fired.
			if(sender.gameObject.active) sender.StartCoroutine(receivers[i].SendWithDelay(sender));
		}
		hasFired = true;
	}
	
	public void SendSignals(MonoBehaviour sender, object val)
	{
		if (hasFired && onlyOnce) return;
		for (var i = 0; i < receivers.Length; i++)
		{
			if(sender.gameObject.active) sender.StartCoroutine(receivers[i].SendWithDelay(sender, val));
		}
		hasFired = true;
	}
	
	public void Reset()
	{
		hasFired = false;
	}
}
