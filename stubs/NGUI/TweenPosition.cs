// Stand-in for NGUI's TweenPosition: moves its object between from and to over duration seconds; the message
// Toggle plays it forward from the start, or back once it has moved.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	private float factor;
	private float amountPerDelta;

	void Toggle ()
	{
		amountPerDelta = (factor > 0f ? -1f : 1f) / duration;
		enabled = true;
	}

	/// <summary>
	/// Untoggled, it stays where it is and switches itself off.
	/// </summary>
	void Update ()
	{
		if (amountPerDelta == 0f) {
			enabled = false;
			return;
		}
		factor = Mathf.Clamp01 (factor + amountPerDelta * Time.deltaTime);
		transform.localPosition = Vector3.Lerp (from, to, factor);
		if (factor == 0f || factor == 1f) {
			enabled = false;
		}
	}
}
