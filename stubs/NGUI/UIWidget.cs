// Stand-in for NGUI's UIWidget, the base of its labels and sprites: the widget's tint and alpha, kept as state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}
