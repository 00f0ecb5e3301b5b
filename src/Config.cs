/*
 * Describes spawn layouts. A Config holds integer weights looked up by level string and gathers
 * its child Draw components. Each Draw pairs an object type with the world positions of its own
 * child transforms.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class Config : MonoBehaviour 
{
	public string title;

	[Serializable]
	public class Weight
	{
		public string level;
		public int weight;
	}

	public List<Weight> weights;

	List<Draw> draws;
	public List<Draw> Draws { get { return draws; } }

	Dictionary<string, Weight> dictionary;

	void Awake()
	{
		// ToDictionary throws on duplicate level strings, so each level may appear only once in
		// weights.
		dictionary = weights.ToDictionary(w => w.level);
		draws = GetComponentsInChildren<Draw>().ToList();		
	}

	public Weight GetWeight(string level)
	{
		// A level missing from weights throws KeyNotFoundException instead of returning null.
		return dictionary[level];
	}
}


public class Draw : MonoBehaviour
{
	public Platform.InteractionObject objectsType;
	public Platform.InteractionObject Type { get { return objectsType; } }

	public List<Vector3> Positions
	{
		get
		{	
			List<Vector3> positions = new List<Vector3>();
			foreach (Transform t in cachedTransform)
			{
				positions.Add(t.position);
			}
			return positions;
		}
	}

	protected Transform _cachedTransform;
	public Transform cachedTransform { get { return (_cachedTransform == null) ? _cachedTransform = transform : _cachedTransform; } }   

	void Awake()
	{
		// Each child transform stays as a position marker. Whatever sits under it is gathered into
		// a list first and destroyed afterwards, so only the markers remain.
		foreach (Transform t in cachedTransform)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Transform t2 in t)
			{
				list.Add(t2.gameObject);
			}
			list.ForEach(go => Destroy(go));
		}
	}
}
