using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The results screen's bar of the metres run over all runs toward the next collectable: it fills
/// from the metres before the run to the metres after it, starting again at each collectable
/// passed, and the label gives the metres still to go.
/// </summary>
[Serializable]
public class ProgressBarAnimation : IAnimation {

	public UISlider bar;
	public UILabel label;
	public float duration = 1f;

	private int index;
	private int from;
	private int to;
	private bool done;

	public bool Done {
		get { return done; }
	}

	/// <summary>
	/// index is the place of the next collectable in CollectableManager.AllCollectables.
	/// </summary>
	public void Init (int index, int meters)
	{
		this.index = index;
		from = to = meters;
		Show (meters);
	}

	public IAnimation Update (int meters)
	{
		to = meters;
		done = false;
		Show (from);
		return this;
	}

	public IEnumerator Animate ()
	{
		for (float time = 0f; time < duration; time += Time.deltaTime) {
			Show (Mathf.Lerp (from, to, time / duration));
			yield return null;
		}
		Skip ();
	}

	public void Skip ()
	{
		Show (to);
		done = true;
	}

	void Show (float meters)
	{
		List<Collectable> collectables = CollectableManager.AllCollectables;
		while (index < collectables.Count && collectables [index].meters <= meters) {
			index++;
		}
		if (index >= collectables.Count) {
			bar.sliderValue = 1f;
			label.text = string.Empty;
			return;
		}
		int previous = index > 0 ? collectables [index - 1].meters : 0;
		int next = collectables [index].meters;
		bar.sliderValue = (meters - previous) / (next - previous);
		label.text = Mathf.CeilToInt (next - meters) + "m";
	}
}
