using UnityEngine;
using System;

/// <summary>
/// Counts the best distance like a LabelAnimation while the label blinks in recordColor; it ends
/// in the label's own colour.
/// </summary>
[Serializable]
public class NewRecordAnimation : LabelAnimation {

	public Color recordColor = new Color (1f, 0.8f, 0f);
	public float blinkTime = 0.25f;

	private Color normalColor;

	public override IAnimation Update (int from, int to)
	{
		normalColor = label.color;
		return base.Update (from, to);
	}

	protected override void Show (float time)
	{
		base.Show (time);
		label.color = (int)(time / blinkTime) % 2 == 0 ? recordColor : normalColor;
	}

	public override void Skip ()
	{
		base.Skip ();
		label.color = normalColor;
	}
}
