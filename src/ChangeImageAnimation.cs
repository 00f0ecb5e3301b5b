using UnityEngine;
using System.Collections;

/// <summary>
/// One story page. Enabling it fades its widgets in; FadeOut fades them out, sets Played and tells
/// UIStoryManager with OnAnimationEnd. Fades run on real time, so they go on while the game is
/// frozen.
/// </summary>
public class ChangeImageAnimation : MonoBehaviour {

	public float fadeTime = 0.5f;

	private UIWidget[] widgets;
	private bool played;

	public bool Played {
		get { return played; }
		set { played = value; }
	}

	void Awake ()
	{
		widgets = GetComponentsInChildren<UIWidget> (true);
		SetAlpha (0f);
	}

	void OnEnable ()
	{
		StopAllCoroutines ();
		StartCoroutine (Fade (0f, 1f, false));
	}

	void OnDisable ()
	{
		StopAllCoroutines ();
		SetAlpha (0f);
	}

	public void FadeOut ()
	{
		StopAllCoroutines ();
		StartCoroutine (Fade (1f, 0f, true));
	}

	IEnumerator Fade (float from, float to, bool end)
	{
		float start = Time.realtimeSinceStartup;
		float t = 0f;
		while (t < 1f) {
			t = fadeTime > 0f ? Mathf.Clamp01 ((Time.realtimeSinceStartup - start) / fadeTime) : 1f;
			SetAlpha (Mathf.Lerp (from, to, t));
			if (t < 1f) {
				yield return null;
			}
		}
		if (end) {
			played = true;
			UIStoryManager story = (UIStoryManager) FindObjectOfType (typeof(UIStoryManager));
			if (story != null) {
				story.SendMessage ("OnAnimationEnd");
			}
		}
	}

	void SetAlpha (float alpha)
	{
		foreach (UIWidget widget in widgets) {
			Color color = widget.color;
			color.a = alpha;
			widget.color = color;
		}
	}
}
