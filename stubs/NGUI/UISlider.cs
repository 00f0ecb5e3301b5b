// Stand-in for NGUI's UISlider (the HUD's energy bar): its value, kept between 0 and 1 as NGUI does.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	private float value = 1f;

	public float sliderValue {
		get { return value; }
		set { this.value = Mathf.Clamp01 (value); }
	}
}
