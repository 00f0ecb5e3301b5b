/*
 * Turns on every collider on this object at each enable, then after duration seconds disables the
 * component, which turns those colliders off again.
 */
using System.Linq;
using UnityEngine;

public class DisableColliderTimed : MonoBehaviour
{
	private float timer;

	public float duration = 0.1f;

	private void OnEnable()
	{
		GetComponents<Collider>().ToList().ForEach(m => m.enabled = true);
		timer = duration;
	}

	private void OnDisable()
	{
		GetComponents<Collider>().ToList().ForEach(m => m.enabled = false);
	}

	private void Update()
	{
		timer -= Time.deltaTime;
		if (timer < 0) enabled = false;
	}
}
