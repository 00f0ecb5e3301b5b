using UnityEngine;

/// <summary>
/// Spins a transform.
/// </summary>
public class Spin : MonoBehaviour
{
	/// <summary>
	/// Object that controls visibility for performance reasons.
	/// </summary>
	public BecameVisible becameVisible;
	
	public Vector3 spin;

	protected Transform _cachedTransform;

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null) _cachedTransform = transform;
			return _cachedTransform;
		}
	}

	private void Update()
	{
		// With no BecameVisible assigned it always spins. The rate is degrees per second on each
		// axis.
		if (becameVisible && !becameVisible.Visible) return;
		cachedTransform.localEulerAngles += spin * Time.deltaTime;
	}
}
