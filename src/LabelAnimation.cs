using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Counts a label from one value to another over duration seconds.
/// </summary>
[Serializable]
public class LabelAnimation : IAnimation {

	public UILabel label;
	public float duration = 1f;

	protected int from;
	protected int to;
	private bool done;

	public bool Done {
		get { return done; }
	}

	/// <summary>
	/// Sets the label to from and returns this animation, ready to run.
	/// </summary>
	public virtual IAnimation Update (int from, int to)
	{
		this.from = from;
		this.to = to;
		done = false;
		label.text = from.ToString ();
		return this;
	}

	public IEnumerator Animate ()
	{
		for (float time = 0f; time < duration; time += Time.deltaTime) {
			Show (time);
			yield return null;
		}
		Skip ();
	}

	protected virtual void Show (float time)
	{
		label.text = ((int)Mathf.Lerp (from, to, time / duration)).ToString ();
	}

	public virtual void Skip ()
	{
		label.text = to.ToString ();
		done = true;
	}
}
