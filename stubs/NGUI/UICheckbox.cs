// Stand-in for NGUI's UICheckbox (also its radio tabs): whether it is checked, kept as state.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
}
