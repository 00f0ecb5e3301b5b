using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lays the platforms ahead of the player. The queue starts with the platform the player is on;
/// once the player passes the next one's begin, the one left becomes the platform to be destroyed
/// and the one before it goes back to the Spawner. A game reset starts the queue again from the
/// initial platform, which is never handed back.
/// </summary>
public class PlatformManager : MonoBehaviour
{
	public GameObject initialPlatform;
	public Bounds spawnBounds;
	public int platformsAhead = 3;
	public List<PlatformSelector> selectors;

	public List<GameObject> smallest;
	public List<GameObject> small;
	public List<GameObject> medium;
	public List<GameObject> large;
	public List<GameObject> largest;

	private static PlatformManager _instance;
	private LinkedList<GameObject> queue = new LinkedList<GameObject>();
	private GameObject toBeDestroyed;
	private Dictionary<Platform.Size, List<GameObject>> platforms;
	private Transform playerTransform;
	private bool restart;
	private bool runStarted;

	private static PlatformManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (PlatformManager) FindObjectOfType(typeof(PlatformManager));
			}
			return _instance;
		}
	}

	/// <summary>
	/// The platform the player is on first. Empty when there is no manager.
	/// </summary>
	public static LinkedList<GameObject> PlatformQueue
	{
		get
		{
			if (Instance == null)
			{
				return new LinkedList<GameObject>();
			}
			return Instance.queue;
		}
	}

	public static GameObject CurrentPlatform
	{
		get
		{
			if (Instance == null || Instance.queue.Count == 0)
			{
				return null;
			}
			return Instance.queue.First.Value;
		}
	}

	public static GameObject PlatformToBeDestroyed
	{
		get
		{
			if (Instance == null)
			{
				return null;
			}
			return Instance.toBeDestroyed;
		}
	}

	public static Bounds SpawnBounds
	{
		get
		{
			if (Instance == null)
			{
				return new Bounds();
			}
			return Instance.spawnBounds;
		}
	}

	void Awake()
	{
		_instance = this;
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameReset += OnGameReset;

		platforms = new Dictionary<Platform.Size, List<GameObject>>();
		platforms.Add(Platform.Size.Smallest, smallest);
		platforms.Add(Platform.Size.Small, small);
		platforms.Add(Platform.Size.Medium, medium);
		platforms.Add(Platform.Size.Large, large);
		platforms.Add(Platform.Size.Largest, largest);

		// A size with no prefabs of its own draws from all of them.
		List<GameObject> all = new List<GameObject>();
		foreach (List<GameObject> list in platforms.Values)
		{
			all.AddRange(list);
		}
		foreach (Platform.Size size in Enum.GetValues(typeof(Platform.Size)))
		{
			if (platforms[size].Count == 0)
			{
				platforms[size] = all;
			}
		}
	}

	void Start()
	{
		playerTransform = GameManager.Player.transform;
		Restart();
	}

	void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameReset -= OnGameReset;
	}

	/// <summary>
	/// Both are acted on in the next Update, once every other listener (speed, level, player
	/// position, the initial platform's interactions) has been reset or started.
	/// </summary>
	void OnGameInit(GameMode gameMode)
	{
		runStarted = true;
	}

	void OnGameReset()
	{
		restart = true;
	}

	void Update()
	{
		if (restart)
		{
			restart = false;
			Restart();
		}
		// The initial platform is filled for each run, as InitialPlatform has set it up for the mode.
		if (runStarted)
		{
			runStarted = false;
			initialPlatform.GetComponent<PlatformPosition>().Created();
		}

		while (queue.Count > 1 && playerTransform.position.x >= queue.First.Next.Value.GetComponent<PlatformPosition>().WorldBegin().x)
		{
			HandBack(toBeDestroyed);
			toBeDestroyed = queue.First.Value;
			queue.RemoveFirst();
			Lay();
		}
	}

	void Restart()
	{
		foreach (GameObject platform in queue)
		{
			HandBack(platform);
		}
		HandBack(toBeDestroyed);
		queue.Clear();
		toBeDestroyed = null;

		queue.AddLast(initialPlatform);
		for (int i = 0; i < platformsAhead; ++i)
		{
			Lay();
		}
	}

	void HandBack(GameObject platform)
	{
		if (platform != null && platform != initialPlatform)
		{
			Spawner.Destroy(platform);
		}
	}

	/// <summary>
	/// Places the next platform so that its begin lands where the selector chose, at the depth of
	/// the last platform's end.
	/// </summary>
	void Lay()
	{
		PlatformPosition last = queue.Last.Value.GetComponent<PlatformPosition>();
		Vector3 end = last.WorldEnd();
		Platform.Position position;
		Vector2 begin;
		GameObject prefab = Selector().Next(last.Position, new Vector2(end.x, end.y), platforms, out position, out begin);

		Vector3 offset = prefab.GetComponent<PlatformPosition>().WorldBegin() - prefab.transform.position;
		GameObject platform = Spawner.Spawn(prefab, new Vector3(begin.x, begin.y, end.z) - offset, prefab.transform.rotation, transform);
		PlatformPosition platformPosition = platform.GetComponent<PlatformPosition>();
		platformPosition.Position = position;
		queue.AddLast(platform);
		platformPosition.Created();
	}

	/// <summary>
	/// The selector for the current level's mode, or the first one.
	/// </summary>
	PlatformSelector Selector()
	{
		Level level = LevelManager.CurrentLevel;
		if (level != null)
		{
			PlatformSelector selector = selectors.Find(s => s.level == level.Mode);
			if (selector != null)
			{
				return selector;
			}
		}
		return selectors[0];
	}
}
