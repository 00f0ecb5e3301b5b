using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds the collectables (the Collectable components under this object) and, during a run,
/// tells when the next one nears and when one is reached.
/// </summary>
public class CollectableManager : MonoBehaviour {
	
	/// <summary>
	/// How many metres before its mark the next collectable is announced.
	/// </summary>
	public int noticeDistance = 100;
	
	private List<Collectable> collectables;
	private int reached;
	private static CollectableManager _instance;
	
	public static event Action<Collectable, int> OnCollectableAlmostCompleted;
	public static event Action<Collectable> OnCollectableCompleted;
	
	private static CollectableManager Instance {
		get {
			if(_instance == null) {
				_instance = (CollectableManager)FindObjectOfType(typeof(CollectableManager));
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// In metre order. Empty when the scene has no manager.
	/// </summary>
	public static List<Collectable> AllCollectables {
		get {
			if(Instance == null) {
				return new List<Collectable>();
			}
			
			if(Instance.collectables == null) {
				Instance.collectables = Instance.GetComponentsInChildren<Collectable>().OrderBy(c => c.meters).ToList();
			}
			return Instance.collectables;
		}
	}
	
	private void Awake() {
		_instance = this;
		reached = RunningMeterManager.Kept;
		
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameOver += OnGameOver;
		GameManager.OnDistanceUpdated += OnDistanceUpdated;
	}
	
	private void OnDestroy() {
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameOver -= OnGameOver;
		GameManager.OnDistanceUpdated -= OnDistanceUpdated;
	}
	
	private void OnGameInit(GameMode gameMode) {
		RunningMeterManager.StartRun();
		reached = RunningMeterManager.Kept;
	}
	
	private void OnGameOver() {
		RunningMeterManager.KeepRun();
	}
	
	/// <summary>
	/// Collectables whose mark was passed since the last update are completed, each once per run;
	/// the next one is announced with the metres left while they are within noticeDistance.
	/// </summary>
	private void OnDistanceUpdated(int distance) {
		if(!GameCycle.playing) {
			return;
		}
		
		int meters = RunningMeterManager.RunningMeters;
		Collectable next = null;
		foreach(Collectable collectable in AllCollectables) {
			if(collectable.meters > reached && collectable.meters <= meters) {
				if(OnCollectableCompleted != null)
					OnCollectableCompleted(collectable);
			} else if(collectable.meters > meters && next == null) {
				next = collectable;
			}
		}
		reached = Mathf.Max(reached, meters);
		
		if(next != null && next.meters - meters <= noticeDistance) {
			if(OnCollectableAlmostCompleted != null)
				OnCollectableAlmostCompleted(next, next.meters - meters);
		}
	}
}
