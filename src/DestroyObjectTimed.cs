using UnityEngine;

/// <summary>
/// Destroys a specified game object after a timeOut value in seconds.
/// </summary>
public class DestroyObjectTimed : MonoBehaviour
{
	public GameObject objectToDestroy;
	public bool detachChildren;
	public float timeOut = 1f;

	void Awake()
	{
		// timeOut is read once here, so changing it later does not reschedule the removal.
		Invoke("DestroyNow", timeOut);
	}

	private void DestroyNow()
	{
		if (detachChildren) objectToDestroy.transform.DetachChildren();
		Spawner.Destroy(objectToDestroy);
	}

	private void OnCancel()
	{
		CancelInvoke("DestroyNow");
	}
}
