/*
 * Pulls this object toward a collider tagged targetTag once that collider enters its trigger, and
 * a later entry replaces it. Entering re-enables the component, and OnEnable restarts speed at
 * zero, after which speed grows by acceleration each second until the component is disabled, which
 * drops the target.
 */
using UnityEngine;

public class Magnetic : MonoBehaviour {
	private float speed;
	public float acceleration;
	public string targetTag;
	private Transform target;
	protected Transform _cachedTransform;
	public Transform cachedTransform {
		get {
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}
	
	private Vector3 dir;
	
	void OnEnable() {
		speed = 0;
	}
	
	void OnDisable() {
		target = null;
	}
	
	void OnTriggerEnter(Collider target) {
		if (target.gameObject.tag != targetTag) {
			return;
		}
		
		this.target = target.transform;
		enabled = true;
	}
	
	void Update() {
		if(target) {
			dir = (cachedTransform.position - this.target.position).normalized;
				
			cachedTransform.position -= dir*speed*Time.deltaTime;
			speed += acceleration * Time.deltaTime;
		}
	}
}
