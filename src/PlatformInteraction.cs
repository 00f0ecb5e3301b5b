/*
 * Fills a platform with objects each time its PlatformPosition reports creation. Spawn runs four
 * stages in order: normal spots, the special box spot, the battery spot, then a power-up. Each
 * stage pauses 0.2 seconds unless spawnImmediate is set. Each normal spot rolls its probability
 * and picks a weighted Config for the current level mode, and each Draw in that Config spawns a
 * prefab at every marker position, parented here. Disabling stops pending stages and destroys
 * every tracked object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlatformInteraction : MonoBehaviour 
{
	public PlatformPosition platformPosition;
	public bool spawnImmediate;
	public bool ignoreFirstEnable;

	List<GameObject> objects;
	List<Spot> spots;
	
	Spot specialBoxSpot;
	Spot batterySpot;
	bool firstEnabled;

	protected Transform _cachedTransform;
	public Transform cachedTransform { get { return (_cachedTransform == null) ? _cachedTransform = transform : _cachedTransform; } }   

	void Awake()
	{
		platformPosition.OnCreated += OnCreated;

		objects = new List<GameObject>();
		spots = GetComponentsInChildren<Spot>().ToList();

		// Both spellings of the special box title are accepted.
		specialBoxSpot = spots.Find(s => s.title == "SpecialBox" || s.title == "Special Box");
		batterySpot = spots.Find(s => s.title == "Battery");
		// Special spots are held apart so that the normal loop skips them.
		spots.RemoveAll(s => s.title == "SpecialBox" || s.title == "Special Box" || s.title == "Battery");
	}

	void OnDestroy()
	{
		platformPosition.OnCreated -= OnCreated;
	}

	void OnCreated()
	{
		// Coroutines cannot start on an inactive object, so an inactive platform skips spawning.
		if (gameObject.active)
		{
			StartCoroutine(Spawn());
		}
	}

	void OnDisable()
	{
		// Stopping first keeps a pending stage from spawning after the cleanup below.
		StopAllCoroutines();

		foreach (GameObject go in objects)
		{
			if (go)
			{
				Spawner.Destroy(go);
			}
		}
	}

	IEnumerator Spawn()
	{
		float time = (spawnImmediate) ? 0 : 0.2f;

		yield return StartCoroutine(SpawnNormalObjects(time));
		yield return StartCoroutine(SpawnSpecialObject(Platform.InteractionObject.SpecialBox, specialBoxSpot, time));
		yield return StartCoroutine(SpawnSpecialObject(Platform.InteractionObject.Battery, batterySpot, time));
		yield return StartCoroutine(SpawnPowerUp(time));
	}

	IEnumerator SpawnNormalObjects(float time)
	{
		objects = new List<GameObject>();
		yield return new WaitForSeconds(time);

		if (spots == null ||
			spots.Count == 0)
		{
			yield break;
		}

		foreach (Spot spot in spots)
		{
			if (!spot.ShouldSpawn())
			{
				continue;
			}

			Config config = spot.PickConfig(LevelManager.CurrentLevel.mode);

			foreach (Draw draw in config.Draws)
			{
				Create(draw.Type, draw.Positions);
			}
			yield return new WaitForSeconds(time);
		}
	}

	IEnumerator SpawnSpecialObject(Platform.InteractionObject type, Spot spot, float time)
	{
		if (spot == null)
		{
			yield break;
		}

		// PlatformObjectManager decides from this position and spot whether the special object
		// appears at all.
		if (!PlatformObjectManager.ShouldSpawnObject(type, cachedTransform.position, spot))
		{
			yield break;
		}

		Config config = spot.PickConfig(LevelManager.CurrentLevel.mode);

		foreach (Draw draw in config.Draws)
		{
			Create(draw.Type, draw.Positions);
		}
		yield return new WaitForSeconds(time);
	}

	IEnumerator SpawnPowerUp(float time)
	{
		float distance;
		if (!PowerUpsGiver.CanGivePowerUp(out distance))
		{
			yield break;
		}

		// Example: a platform spanning x 100 to 130 gives a placement range of 102 to 128. A
		// distance of 90, already passed, lands at 102; a distance of 140, beyond the end, is
		// skipped. Platforms narrower than 4 units never get a power-up.
		float safetyDistance = 2;
		float begin = platformPosition.WorldBegin().x + safetyDistance;
		float end = platformPosition.WorldEnd().x - safetyDistance;
		if (begin > end)
		{
			yield break;
		}

		bool hasPassed = distance < platformPosition.WorldBegin().x;
		bool isInside = distance >= platformPosition.WorldBegin().x && distance <= platformPosition.WorldEnd().x;
		if (hasPassed || isInside)
		{
			// The y and z values come from the platform's begin point.
			Vector3 position = platformPosition.WorldBegin();
			position.x = Mathf.Clamp(distance, begin, end);
			PowerUpsGiver.GivePowerUp(position);
		}
		yield return new WaitForSeconds(time);
	}

	protected void Create(Platform.InteractionObject type, List<Vector3> positions)
	{
		GameObject prefab = PlatformObjectManager.GetPrefab(type);
		Quaternion rot = prefab.transform.rotation;

		foreach (Vector3 position in positions)
		{
			GameObject go = Spawner.Spawn(prefab, position, rot, cachedTransform);
			objects.Add(go);
			// Every spawned instance is tracked for cleanup and registered with
			// PlatformObjectManager by type and position.
			PlatformObjectManager.RegisterObject(type, prefab, position);
		}
	}
}
