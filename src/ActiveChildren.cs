/*
 * Mirrors this object's enabled state onto each direct child: enabling it activates every child's
 * whole subtree and disabling it deactivates them, using a lazily cached transform.
 */
using UnityEngine;

public class ActiveChildren : MonoBehaviour
{		
	protected Transform _cachedTransform;
		
	public Transform cachedTransform {
		get {
			if(_cachedTransform == null) {
				_cachedTransform = transform;
			}
			
			return _cachedTransform;
		}
	}	
	
	private void OnEnable() {
		for(int i=0; i<cachedTransform.childCount; i++) {
			cachedTransform.GetChild(i).gameObject.SetActiveRecursively(true);
		}
	}
	
	private void OnDisable() {
		for(int i=0; i<cachedTransform.childCount; i++) {
			cachedTransform.GetChild(i).gameObject.SetActiveRecursively(false);
		}
	}
}
