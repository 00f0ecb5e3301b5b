using UnityEngine;

/// <summary>
/// Re-attach the game objects to the parent.
/// This usually occurs at OnDisable.
/// </summary>
public class ReattachObject : MonoBehaviour
{
	/// <summary>
	/// Objects to re-attach.
	/// </summary>
	public GameObject[] objectsToReattach;
	
	private Transform tr;

	private void Awake()
	{
		tr = transform;
	}

	private void OnDisable()
	{
		foreach (var obj in objectsToReattach)
		{
			// Unity's bool check skips empty slots and destroyed objects before reparenting them
			// under this transform.
			if (obj)
			{
				obj.transform.parent = tr;
			}
		}
	}
}
