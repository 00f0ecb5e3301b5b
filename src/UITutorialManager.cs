/*
 * Shows and hides a tutorial text dialog, clearing and hiding it whenever its own camera becomes
 * active.
 */
using UnityEngine;

public class UITutorialManager : MonoBehaviour {

	public ContentController dialog;

	public UILabel text;

	void OnCameraChanged(GameObject go) {
		if (this.gameObject != go) {
			return;
		}

		text.text = string.Empty;
		dialog.Deactivate();
	}

	public void OpenDialog(string t) {
		dialog.Activate();
		text.text = t;
	}

	public void CloseDialog() {
		dialog.Deactivate();
	}
}
