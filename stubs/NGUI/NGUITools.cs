// Stand-in for NGUI's NGUITools helpers: only FindCameraForLayer.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// The first camera whose culling mask draws the layer, or null.
	/// </summary>
	public static Camera FindCameraForLayer (int layer)
	{
		int layerMask = 1 << layer;
		foreach (Object o in Object.FindObjectsOfType (typeof(Camera))) {
			Camera cam = (Camera)o;
			if ((cam.cullingMask & layerMask) != 0) {
				return cam;
			}
		}
		return null;
	}
}
