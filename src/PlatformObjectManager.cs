using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives the prefab of each object placed on the platforms and spaces out the special boxes and
/// batteries by the current level's intervals.
/// </summary>
public class PlatformObjectManager : MonoBehaviour
{
	[System.Serializable]
	public class ObjectPrefab
	{
		public Platform.InteractionObject type;
		public GameObject prefab;
	}

	public List<ObjectPrefab> prefabs;

	private Dictionary<Platform.InteractionObject, float> lastPositions;
	private static PlatformObjectManager _instance;

	private static PlatformObjectManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (PlatformObjectManager) FindObjectOfType(typeof(PlatformObjectManager));
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		lastPositions = new Dictionary<Platform.InteractionObject, float>();
		GameCycle.OnGameReset += OnGameReset;
	}

	void OnDestroy()
	{
		GameCycle.OnGameReset -= OnGameReset;
	}

	void OnGameReset()
	{
		lastPositions.Clear();
	}

	/// <summary>
	/// Null when no prefab is set for the type.
	/// </summary>
	public static GameObject GetPrefab(Platform.InteractionObject type)
	{
		ObjectPrefab entry = Instance.prefabs.Find(p => p.type == type);
		return (entry == null) ? null : entry.prefab;
	}

	/// <summary>
	/// Remembers the farthest x where each type was placed.
	/// </summary>
	public static void RegisterObject(Platform.InteractionObject type, GameObject prefab, Vector3 position)
	{
		float last;
		if (!Instance.lastPositions.TryGetValue(type, out last) || position.x > last)
		{
			Instance.lastPositions[type] = position.x;
		}
	}

	/// <summary>
	/// A special box or battery is refused closer than the interval's min to the last one (x = 0
	/// before the first), always placed from its max on, and left to the spot's probability in
	/// between. Other types follow the spot's probability.
	/// </summary>
	public static bool ShouldSpawnObject(Platform.InteractionObject type, Vector3 position, Spot spot)
	{
		Range interval;
		switch (type)
		{
		case Platform.InteractionObject.SpecialBox:
			interval = LevelManager.CurrentLevel.SpecialBoxInterval;
			break;
		case Platform.InteractionObject.Battery:
			interval = LevelManager.CurrentLevel.BatteryInterval;
			break;
		default:
			return spot.ShouldSpawn();
		}

		float last;
		Instance.lastPositions.TryGetValue(type, out last);
		float distance = position.x - last;
		if (distance < interval.min)
		{
			return false;
		}
		if (distance >= interval.max)
		{
			return true;
		}
		return spot.ShouldSpawn();
	}
}
