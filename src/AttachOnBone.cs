/*
 * Reparents this object onto a named bone of the character mesh that playerMesh reports, and
 * places it at a fixed local offset. playerMesh must be assigned before Awake, which subscribes to
 * it.
 */
using UnityEngine;

public class AttachOnBone : MonoBehaviour {
	
	public PlayerMesh playerMesh;
	public string bonePath;
	public Vector3 offset;
	public bool deactivateOnStart;
	
	private Transform bone;
	private GameObject charMesh;

	private Transform _cachedTransform;

	private Transform cachedTransform {
		get {
			if(!_cachedTransform) {
				_cachedTransform = transform;
			}
			
			return _cachedTransform;
		}
	}
	
	private void Start() {
		if(deactivateOnStart) {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	private void Awake() {
		playerMesh.OnSelectMesh += OnSelectMesh;
	}
	
	private void OnDestroy() {
		playerMesh.OnSelectMesh -= OnSelectMesh;
	}
	
	private void OnSelectMesh(GameObject charMesh) {
		this.charMesh = charMesh;
		Attach();
	}
	
	private void Attach() {
		if(!charMesh) {
			return;
		}
		
		Transform t = charMesh.transform;
		// If bonePath matches nothing, bone is null and the object moves to the scene root.
		bone = t.FindChild(bonePath);
		cachedTransform.parent = bone;
		cachedTransform.localPosition = offset;
	}
}
