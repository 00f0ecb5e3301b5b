// Stand-in for NGUI's UIDraggablePanel (a scrolled list): ResetPosition scrolls it back to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	private Vector3 startPosition;

	void Awake ()
	{
		startPosition = transform.localPosition;
	}

	public void ResetPosition ()
	{
		transform.localPosition = startPosition;
	}
}
