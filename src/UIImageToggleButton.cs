using UnityEngine;

/// <summary>
/// An on/off button (music, sound) whose sprite shows its state.
/// </summary>
public class UIImageToggleButton : MonoBehaviour {

	public UISprite image;
	public string onSprite;
	public string offSprite;

	private bool on;

	public bool isOn {
		get {
			return on;
		}
		set {
			on = value;
			image.spriteName = on ? onSprite : offSprite;
		}
	}
	
	void OnClick() {
		isOn = !isOn;
	}
}
