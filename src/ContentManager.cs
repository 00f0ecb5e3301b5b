using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base of the scene screen switchers. Exactly one of the screens in cameras is shown at a time;
/// screens keeps the ones shown, newest on top, so Back can return to the one before.
/// </summary>
public class ContentManager : MonoBehaviour {

	public List<GameObject> cameras;
	public Stack<GameObject> screens;
	public ContentController background;

	/// <summary>
	/// The shown screen's name, or the name a screen set through SetScreen; the back key reads it.
	/// </summary>
	public string currentScreen;
	public ContentStack currentStack;
	public bool blockInput;

	public static event Action<string, string> OnScreenChanged;

	protected virtual void Awake ()
	{
		cameras = new List<GameObject> ();
		screens = new Stack<GameObject> ();
	}

	/// <summary>
	/// Shows screen and hides the other screens by switching their cameras, so the screens' scripts
	/// and coroutines go on; then tells every screen which one is shown through OnCameraChanged.
	/// </summary>
	public void ChangeTo (GameObject screen)
	{
		string previous = currentScreen;
		foreach (GameObject camera in cameras) {
			camera.camera.enabled = camera == screen;
		}
		screens.Push (screen);
		currentScreen = screen.name;
		currentStack = screen.GetComponent<ContentStack> ();

		if (OnScreenChanged != null) {
			OnScreenChanged (previous, currentScreen);
		}
		foreach (GameObject camera in cameras) {
			camera.SendMessage ("OnCameraChanged", screen, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Returns to the screen shown before the current one; with no earlier screen nothing changes.
	/// </summary>
	public void Back ()
	{
		if (screens.Count < 2) {
			return;
		}
		screens.Pop ();
		ChangeTo (screens.Pop ());
	}

	public void Show ()
	{
		background.Activate ();
	}
}
