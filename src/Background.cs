/*
 * Keeps this background object under the camera along x and scrolls its material by the camera's x
 * movement each frame, so the texture drifts while the object follows.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	
	public Transform playerCamera;
	public float offsetSpeed;
	
	Vector3 lastCameraPosition;
	
	private MaterialOffset materialOffset;

	Transform _cachedTransform;
	Transform cachedTransform {
		get {
			if (!_cachedTransform)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	void Start () {
		lastCameraPosition = playerCamera.position;
		materialOffset = GetComponent<MaterialOffset>();
	}
	
	void Update () {
		Vector3 newPosition = cachedTransform.position;
		newPosition.x = playerCamera.position.x;
		cachedTransform.position = newPosition;
		
		Vector3 cameraPosition = playerCamera.position;
		// Per-frame camera x delta drives the scroll speed; e.g. the camera moving from 10 to 12
		// with offsetSpeed 0.5 gives a speed of 1.
		float deltaOnLeft = cameraPosition.x - lastCameraPosition.x;
		lastCameraPosition = cameraPosition;
		materialOffset.speed = deltaOnLeft*offsetSpeed;
	}
}
