// Stand-in for NGUI's UICamera, the event camera of the UI: whether mouse and touch input reach the widgets.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
}
