/*
 * Marks a spawn spot with a title and a spawn probability, and chooses among its child Configs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Spot : MonoBehaviour 
{
	public string title;
	public float probability;
	List<Config> configs;

	protected Transform _cachedTransform;
	public Transform cachedTransform { get { return (_cachedTransform == null) ? _cachedTransform = transform : _cachedTransform; } }   

	void Awake()
	{
		configs = GetComponentsInChildren<Config>().ToList();	
	}

	public bool ShouldSpawn()
	{
		// Random.value includes both 0 and 1, so a probability of 1 always spawns.
		return Random.value <= probability;
	}

	public Config PickConfig(string level)
	{
		// Example: weights 1 and 3 give a total of 4. A rand of 0 picks the first config, and 1 to
		// 3 pick the second. If every weight is zero, a config is picked uniformly.
		int total = 0;
		configs.ForEach(c => total += c.GetWeight(level).weight);

		if (total == 0)
		{
			return configs[Random.Range(0, configs.Count)];
		}

		int offset = 0;
		int rand = Random.Range(0, total);
		
		foreach (Config c in configs)
		{
			offset += c.GetWeight(level).weight;
			if (rand < offset)
			{
				return c;
			}
		}
		return null;
	}

	public Config GetConfig(string title)
	{
		foreach (Config config in configs)
		{
			if (title == config.title)
			{
				return config;
			}
		}
		return null;
	}

	public List<Config> GetConfigs()
	{
		return configs;
	}
}
