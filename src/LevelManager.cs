/*
 * Steps through the levels list as the player's distance grows. Awake numbers the levels by list
 * order, and each distance update moves to the next level once meters reaches the current level's
 * Distance, raising OnLevelUpdated. Start and game reset return to level 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class LevelManager : MonoBehaviour {
	
	public List<Level> levels;

	private Level currentLevel;
	private Dictionary<int, Level> levelDictionary;
	private static LevelManager _instance;

	public delegate void LevelHandler(Level level);
	public static event LevelHandler OnLevelUpdated;
		
	public static Level CurrentLevel {
		get {
			if(Instance == null) {
				return null;
			}
			
			if(Instance.currentLevel == null) {
				return Instance.levels[0];
			}
			
			return Instance.currentLevel;
		}
	}
	
	private static LevelManager Instance {
		get {
			if(_instance == null) {
				_instance = (LevelManager)FindObjectOfType(typeof(LevelManager));
			}
			
			return _instance;
		}
	}
	
	private void Awake() {
		_instance = this;
		
		GameCycle.OnGameReset += OnGameReset;
		GameManager.OnDistanceUpdated += OnDistanceUpdated;
		
		int index = 0;
		levels.ForEach(delegate(Level l) {
			l.Index = index++;
		});
		
		levelDictionary = levels.ToDictionary(l => l.Index);
		currentLevel = levelDictionary[0];
	}
	
	private void Start() {
		currentLevel = levelDictionary[0];
		if(OnLevelUpdated != null)
			OnLevelUpdated(currentLevel);
	}
	
	private void OnDestroy() {
		GameCycle.OnGameReset -= OnGameReset;
		GameManager.OnDistanceUpdated -= OnDistanceUpdated;
	}
	
	private void OnDistanceUpdated(int meters) {
		// Advances at most one level per update; e.g. with three levels at 500, 1500 and beyond,
		// an update of 1600 from level 0 moves only to level 1, and the next update moves on. The
		// last level never advances.
		if(meters >= currentLevel.Distance && levelDictionary.ContainsKey(currentLevel.Index + 1)) {
			currentLevel = levelDictionary[currentLevel.Index + 1];
			if(OnLevelUpdated != null)
				OnLevelUpdated(currentLevel);
		}
	}
	
	private void OnGameReset() {
		Start();	
	}
}
