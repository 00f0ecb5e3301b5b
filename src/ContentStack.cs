using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The sub-screens of one screen (tabs, popups, panels), listed in order in screens: ShowFirstScreen
/// shows screens[0], and so on. A sub-screen shown plainly replaces those shown before it; one
/// shown accumulatively opens over them, and Back closes it again.
/// </summary>
public class ContentStack : MonoBehaviour {

	public List<GameObject> screens;

	/// <summary>
	/// Index of the sub-screen shown whenever this screen is shown again; -1 shows none.
	/// </summary>
	public int defaultScreen = -1;

	private Stack<GameObject> shown = new Stack<GameObject> ();
	private List<TransformChildrenState> states;
	private ContentManager manager;

	public static event Action<string, string> OnScreenChanged;

	/// <summary>
	/// Notes the active flags of each sub-screen as the scene laid it out.
	/// </summary>
	void Awake ()
	{
		states = screens.ConvertAll (screen => new TransformChildrenState (screen.transform));
	}

	public void ShowFirstScreen ()
	{
		Show (0, false);
	}

	public void ShowSecondScreen ()
	{
		Show (1, false);
	}

	public void ShowThirdScreen ()
	{
		Show (2, false);
	}

	public void ShowFourthScreen ()
	{
		Show (3, false);
	}

	public void ShowFifthScreen ()
	{
		Show (4, false);
	}

	public void ShowFirstScreenAccumulative ()
	{
		Show (0, true);
	}

	/// <summary>
	/// Closes the top sub-screen; the one under it, if any, is shown again.
	/// </summary>
	public void Back ()
	{
		if (shown.Count == 0) {
			return;
		}
		string previous = Current ();
		shown.Pop ().SetActiveRecursively (false);
		if (shown.Count > 0 && camera.enabled) {
			shown.Peek ().SetActiveRecursively (true);
			states [screens.IndexOf (shown.Peek ())].Restore ();
		}
		Changed (previous);
	}

	/// <summary>
	/// Each time the screen is shown, only its default sub-screen is left on.
	/// </summary>
	void OnCameraChanged (GameObject go)
	{
		if (this.gameObject != go) {
			return;
		}
		if (defaultScreen >= 0) {
			Show (defaultScreen, false);
		} else {
			Hide ();
			Changed (Current ());
		}
	}

	/// <summary>
	/// While the screen itself is hidden, the sub-screen is only noted; it appears with the screen,
	/// as laid out, with what was made in it since.
	/// </summary>
	void Show (int index, bool accumulative)
	{
		string previous = Current ();
		if (!accumulative) {
			Hide ();
		}
		shown.Push (screens [index]);
		if (camera.enabled) {
			screens [index].SetActiveRecursively (true);
			states [index].Restore ();
		}
		Changed (previous);
	}

	void Hide ()
	{
		shown.Clear ();
		foreach (GameObject screen in screens) {
			screen.SetActiveRecursively (false);
		}
	}

	/// <summary>
	/// The top sub-screen's name, or this screen's own when none is open.
	/// </summary>
	string Current ()
	{
		return shown.Count > 0 ? shown.Peek ().name : gameObject.name;
	}

	/// <summary>
	/// When this is the screen on show, the content manager's back key follows the sub-screen.
	/// </summary>
	void Changed (string previous)
	{
		if (OnScreenChanged != null) {
			OnScreenChanged (previous, Current ());
		}
		if (manager == null) {
			manager = (ContentManager) FindObjectOfType (typeof(ContentManager));
		}
		if (manager != null && camera.enabled && manager.screens.Count > 0 && manager.screens.Peek () == gameObject) {
			manager.currentScreen = Current ();
			manager.currentStack = this;
		}
	}
}
