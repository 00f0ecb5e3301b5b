/*
 * Sets active state down a transform tree, skipping listed instance IDs along with their whole
 * subtrees, and toggles mouse and touch input on the 2D UI layer's camera.
 */
using UnityEngine;

public static class SolriMex {

	public static void SetActiveRecursivelyIgnore(this Transform parent, int[] ignoreList, bool state) {
		for(int i=0; i<ignoreList.Length; i++) {
			if(ignoreList[i] == parent.GetInstanceID()) {
				return;
			}
		}
		
		parent.gameObject.active = state;
		for(int i=0; i<parent.childCount; i++) {
			SetActiveRecursivelyIgnore(parent.GetChild(i), ignoreList, state);
		}
	}
		
	public static void EnableNgui(bool enable) {
		UICamera uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D UI")).GetComponent<UICamera>();
		uiCamera.useMouse = enable;
		uiCamera.useTouch = enable;
	}
}
