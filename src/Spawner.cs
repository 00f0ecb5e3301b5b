using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the objects it makes for reuse: Destroy hands one back deactivated and detached, and
/// Spawn takes a handed-back instance of the same prefab before making a new one. Objects the
/// Spawner did not make are destroyed.
/// </summary>
public static class Spawner
{
	private static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	private static Dictionary<GameObject, List<GameObject>> handedBack = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject go = null;
		List<GameObject> instances;
		if (handedBack.TryGetValue(prefab, out instances))
		{
			// Instances destroyed with their scene are dropped on the way.
			while (go == null && instances.Count > 0)
			{
				go = instances[instances.Count - 1];
				instances.RemoveAt(instances.Count - 1);
			}
		}

		if (go != null)
		{
			Transform t = go.transform;
			t.parent = parent;
			t.position = position;
			t.rotation = rotation;
			go.SetActiveRecursively(true);
			return go;
		}

		go = (GameObject) Object.Instantiate(prefab, position, rotation);
		go.transform.parent = parent;
		prefabOf[go] = prefab;
		return go;
	}

	public static void Destroy(GameObject go)
	{
		if (go == null)
		{
			return;
		}

		GameObject prefab;
		if (!prefabOf.TryGetValue(go, out prefab))
		{
			Object.Destroy(go);
			return;
		}

		List<GameObject> instances;
		if (!handedBack.TryGetValue(prefab, out instances))
		{
			instances = new List<GameObject>();
			handedBack.Add(prefab, instances);
		}
		if (instances.Contains(go))
		{
			return;
		}
		// Detached so that reactivating its old parent does not bring it back.
		go.transform.parent = null;
		go.SetActiveRecursively(false);
		instances.Add(go);
	}
}
