using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A message window: a "Popup" object with a "Title" and a "Message" label and one labelled child
/// per button. Each button child holds a Popup, which receives the OnClick that NGUI sends to the
/// clicked object, closes the window and runs the button's action.
/// </summary>
public class Popup : MonoBehaviour {
	
	public class Button {
		public string text;
		public Action action;
		
		public Button(string text, Action action) {
			this.text = text;
			this.action = action;
		}
	}
	
	private Button button;
	
	public static void ShowMessage(string title, string message, List<Button> buttons) {
		GameObject window = new GameObject("Popup");
		AddLabel(window, "Title", title);
		AddLabel(window, "Message", message);
		foreach(Button b in buttons) {
			AddLabel(window, b.text, b.text).AddComponent<Popup>().button = b;
		}
	}
	
	private static GameObject AddLabel(GameObject window, string name, string text) {
		GameObject go = new GameObject(name);
		go.transform.parent = window.transform;
		go.AddComponent<UILabel>().text = text;
		return go;
	}
	
	/// <summary>
	/// The window closes first, so the action may open another one.
	/// </summary>
	void OnClick() {
		Destroy(transform.parent.gameObject);
		if(button.action != null)
			button.action();
	}
}
