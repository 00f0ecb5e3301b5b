// Stand-in for NGUI's UICheckbox (also its radio tabs): whether it is checked, kept as state. Like NGUI's,
// it tells its event receiver its state when it starts, through the message named by functionName.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	void Start ()
	{
		if (eventReceiver != null) {
			eventReceiver.SendMessage (functionName, isChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
