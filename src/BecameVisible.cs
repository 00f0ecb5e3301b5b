using System;
using UnityEngine;

/// <summary>
/// This class encapsulates the BecameVisible and BecameInvisible methods and exposes them as events.
/// It allows to track visibility without sending events to every script attached to the object.
/// </summary>
public class BecameVisible : MonoBehaviour
{
	/// <summary>
	/// The visible state to avoid sending multiple visible enters
	/// </summary>
    private bool visible;
	
	/// <summary>
	/// True from OnBecameVisible until OnBecameInvisible.
	/// </summary>
	public bool Visible
	{
		get { return visible; }
	}

	private void OnBecameVisible()
	{
        // Repeated calls while already visible are ignored, so OnVisible fires once per
        // transition.
        if (visible) return;
        visible = true;
        if (OnVisible != null) OnVisible();
    }
	
	public event Action OnVisible;
	
	private void OnBecameInvisible()
	{
        // There is no guard here, so OnInvisible fires on every call.
        visible = false;
		if (OnInvisible != null) OnInvisible();
	}

	public event Action OnInvisible;
}
