/*
 * On a collision with a collider tagged targetTag, freezes the rigidbody (no gravity, kinematic)
 * and turns the capsule into a trigger of sphereRadius; disabling the component restores physics
 * and the radius cached in Awake, and zeroes velocity.
 */
using UnityEngine;

public class ChangeToTriggerOnCollider : MonoBehaviour {
	public string targetTag;
	public float sphereRadius;
	
	private CapsuleCollider capsuleCollider;
	private float normalSphereRadius;

	void Awake () {
		capsuleCollider = collider as CapsuleCollider;
		normalSphereRadius = capsuleCollider.radius;
	}

	void OnCollisionEnter (Collision collision) {
		// Only a hit on a collider tagged targetTag counts.
		if(collision.collider.tag != targetTag) {
			return;
		}
	
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		
		capsuleCollider.isTrigger = true;
		capsuleCollider.radius = sphereRadius;
	}

	void OnDisable () {
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		
		capsuleCollider.isTrigger = false;
		capsuleCollider.radius = normalSphereRadius;
		
		rigidbody.velocity = Vector3.zero;
	}
}
