// Stand-in for NGUI's UIGrid: lays its children out one under the other when asked with repositionNow.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Update ()
	{
		if (repositionNow) {
			repositionNow = false;
			Reposition ();
		}
	}

	public void Reposition ()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).localPosition = new Vector3 (0f, -i * cellHeight, 0f);
		}
	}
}
