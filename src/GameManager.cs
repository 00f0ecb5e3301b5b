/*
 * Acts as a static hub for run events. Gameplay code calls its static methods, which update the
 * score and obstacle count held on the scene's manager and raise matching static events for others
 * to subscribe to. Nearly all of them return silently when no manager exists. Game init pushes
 * starting values to listeners, game over pays out and records the run, and reset reruns Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	public GameObject player;
	public Transform storage;
	/// <summary>
	/// Tag that ObstacleBroken compares against to raise the boots-specific event.
	/// </summary>
	public string bootsTag;
		
	private Health health;
	private int score;
	private int obstacles;
	private List<Mission> missions;
	/// <summary>
	/// Set when a mission whose title contains a fixed phrase completes; PlayerDeath then passes
	/// true to GameOver even with lives left.
	/// </summary>
	private bool mistakeMissionCompleted;
	
	private static GameManager _instance;
	private static Transform globalStorage;
	
	public static event Action OnPlatformExtensionUsed;
	public static event Action OnObstacleEvaded;
	public static event Action OnObstacleBroken;
	public static event Action OnObstacleBrokenByBoots;
	public static event Action<float> OnBatteryUpdated;
	public static event Action OnSpecialBoxCollected;
	public static event Action OnBatteryCollected;
	public static event Action OnHeadphoneCollected;
	public static event Action OnBootsCollected;
	public static event Action<int> OnMusicNotesCollected;
	public static event Action OnGUIButton;
	public static event Action OnPlayerDashEnabled;
	public static event Action OnPlayerDashDisabled;
	public static event Action OnPlayerBoots;
	public static event Action OnPlayerHeadphone;
	public static event Action OnPlayerInvincibility;
	public static event Action OnPlatformExtensionEnabled;
	public static event Action OnPlatformExtensionDisabled;
	public static event Action OnPlayerHit;
	public static event Action OnPlayerJump;
	public static event Action OnPlayerGrounded;
	public static event Action OnPlayerLoseFalling;
	public static event Action OnEdgeJump;
	public static event Action OnDoubleJump;
	public static event Action<int> OnDistanceUpdated;
	public static event Action<int> OnPlayerDeath;
	public static event Action<int> OnScoreUpdated;
	public static event Action<int> OnLifeUpdated;
	public static event Action<int> OnExtraLife;
	public static event Action<WayToDeath> OnPlayerRevived;
	
	/// <summary>
	/// Found lazily with FindObjectOfType and cached; it is null when no manager exists, which is
	/// what each static member checks.
	/// </summary>
	private static GameManager Instance {
		get {
			if(_instance == null) {
				_instance = (GameManager)FindObjectOfType(typeof(GameManager));
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Cached statically: uses the manager's storage if set, otherwise creates a new object named
	/// Storage, and reuses the cached one until it is destroyed.
	/// </summary>
	public static Transform Storage {
		get {
			if(globalStorage == null) {
				if(Instance == null || Instance.storage == null) {
					globalStorage = new GameObject("Storage").transform;
				} else {
					globalStorage = Instance.storage;
				}
			}
			return globalStorage;
		}
	}
	
	public static GameObject Player {
		get {
			if(Instance == null) {
				return null;
			}
		
			return Instance.player;
		}
	}
	
	public static int Score {
		get {
			if(Instance == null) {
				return 0;
			}
			
			return Instance.score;
		}
		
		set {
			if(Instance == null) {
				return;
			}
			
			Instance.score = value;
		}
	}
	
	public static int Distance {
		get {
			if(Instance == null) {
				return 0;
			}
			
			// Reads the distance live from the player's DistanceMonitor, giving 0 when the player
			// has none.
			DistanceMonitor dm = Instance.player.GetComponent<DistanceMonitor>();
			if(dm == null)
				return 0;
			
			return dm.Distance;
		}
	}
	
	public static int Obstacles {
		get {
			if(Instance == null) {
				return 0;
			}
			
			return Instance.obstacles;
		}
	}

	public static List<Mission> Missions {
		get {
			if(Instance == null) {
				// Without a manager a fresh empty list is returned; with one, the list assigned in
				// Start.
				return new List<Mission>();
			}
			
			return Instance.missions;
		}
	}
	
	public static float MinHeight {
		get {
			if(Instance == null) {
				return -10;
			}
			
			// Five units below the bottom of the platform spawn bounds, or -10 with no manager.
			return PlatformManager.SpawnBounds.min.y - 5;
		}
	}
	
	private void Awake() {
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameReset += OnGameReset;
		GameCycle.OnGameOver += OnGameOver;
		MissionManager.OnMissionCompleted += OnMissionCompleted;
		score = 0;
	}
	
	/// <summary>
	/// Also run on every game reset: clears spawned objects, reloads active missions and zeroes
	/// score and the mission flag.
	/// </summary>
	private void Start() {
		Clean();
		missions = MissionManager.ActiveMissions;
		mistakeMissionCompleted = false;
		score = 0;
	}

	private void OnDestroy() {
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameReset -= OnGameReset;
		GameCycle.OnGameOver -= OnGameOver;
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
	}
	
	/// <summary>
	/// Counts the game and pushes the starting score, lives and distance to listeners so displays
	/// show them before any change.
	/// </summary>
	private void OnGameInit(GameMode gameMode) {
		Profile.GamesPlayed++;
		
		if(OnScoreUpdated != null)
			OnScoreUpdated(score);
		
		Health health = player.GetComponent<Health>();
		if(health)
			if(OnLifeUpdated != null)
				OnLifeUpdated(health.Lives);
		
		DistanceMonitor dm = player.GetComponent<DistanceMonitor>();
		if(dm) {
			int distance = dm.Distance;
			if(OnDistanceUpdated != null)
				OnDistanceUpdated(distance);
		}
	}
	
	private void OnGameOver() {
		// The run's score is added to the wallet as coins at game over.
		Wallet.AddCoins(score);
		Profile.RunFinished(Distance);
	}
	
	private void OnGameReset() {
		Start();
	}

	private void OnMissionCompleted(Mission mission) {
		// Matched by a substring of the title, so any mission whose title contains the phrase
		// counts.
		if(mission.Title.Contains("Mistake Or Not")) {
			mistakeMissionCompleted = true;
		}
	}
	
	public static void ExtraLife(int extraLifes) {
		if(Instance == null) {
			return;
		}
		
		if(OnExtraLife != null)
			OnExtraLife(extraLifes);
	}
	
	public static void PlayerLifeUpdated(int lives) {
		if(Instance == null) {
			return;
		}
		
		if(OnLifeUpdated != null)
			OnLifeUpdated(lives);
	}
		
	public static void PlayerHit(int lives) {
		if(Instance == null) {
			return;
		}
		
		if(OnPlayerHit != null)
			OnPlayerHit();
		if(OnLifeUpdated != null)
			OnLifeUpdated(lives);
	}

	public static void PlayerDeath(int lives, bool gameOver) {
		if(Instance == null) {
			return;
		}
		
		// The falling-loss event fires only while lives remain; the death event always gets the
		// current distance.
		if(lives > 0 && OnPlayerLoseFalling != null)
			OnPlayerLoseFalling();
		
		if(OnPlayerDeath != null)
			OnPlayerDeath(Distance);
		
		if(gameOver) {
			// Passes true when lives are used up or the flagged mission is done; e.g. lives 2 with
			// the flag set still passes true.
			GameCycle.GameOver(lives <= 0 || Instance.mistakeMissionCompleted);
		}
	}
	
	public static void PlayerDistance(int distance) {
		if(Instance == null) {
			return;
		}
		if(OnDistanceUpdated != null)
			OnDistanceUpdated(distance);
	}
	
	public static void PlayerJump(bool isGrounded, Vector2 jumpPosition, int jumpNumber) {
		if(Instance == null) {
			return;
		}
		
		// A grounded jump counts as a normal jump; an airborne one with jumpNumber above 0 counts
		// as a double jump.
		if(isGrounded && OnPlayerJump != null)
			OnPlayerJump();
		
		if(!isGrounded && jumpNumber > 0 && OnDoubleJump != null)
			OnDoubleJump();

		// An edge jump is one within 1 unit horizontally of the end of either tracked platform;
		// e.g. jumping at x 49.4 with an end at 50 gives 0.6 and fires. Both checks can fire in
		// one jump.
		if(OnEdgeJump != null) {
			if(PlatformManager.CurrentPlatform != null) {
				Vector3 position = PlatformManager.CurrentPlatform.GetComponent<PlatformPosition>().WorldEnd();
				if(Mathf.Abs(jumpPosition.x - position.x) < 1) {
					OnEdgeJump();
				}
			}
			
			if(PlatformManager.PlatformToBeDestroyed != null) {
				Vector3 position = PlatformManager.PlatformToBeDestroyed.GetComponent<PlatformPosition>().WorldEnd();
				if(Mathf.Abs(jumpPosition.x - position.x) < 1) {
					OnEdgeJump();
				}
			}
		}
	}
	
	public static void PlayerGrounded() {
		if(Instance == null) {
			return;
		}
		
		if(OnPlayerGrounded != null)
			OnPlayerGrounded();
	}
	
	public static void PlatformExtensionUsed() {
		if(Instance == null) {
			return;
		}
		
		if(OnPlatformExtensionUsed != null)
			OnPlatformExtensionUsed();
	}
	
	public static void ObstacleBroken(string tag) {
		if(Instance == null) {
			return;
		}
		
		// Every broken obstacle is counted; the boots event fires before the general one when the
		// tag matches bootsTag.
		Instance.obstacles++;
		print(tag + " == " + Instance.bootsTag);
		
		if(tag == Instance.bootsTag) {
			if(OnObstacleBrokenByBoots != null)
				OnObstacleBrokenByBoots();
		}
				
		if(OnObstacleBroken != null)
			OnObstacleBroken();
	}
	
	public static void ObstacleEvaded() {
		if(Instance == null) {
			return;
		}
		
		if(OnObstacleEvaded != null)
			OnObstacleEvaded();
	}
	
	public static void AddToScore(int amount) {
		if(Instance == null) {
			return;
		}
		
		// Zero amounts raise no events.
		if(amount == 0) {
			return;
		}

		Instance.score += amount;
		
		// The notes event gets the increment and the score event the new total: score 10 plus 3
		// sends 3, then 13.
		if(OnMusicNotesCollected != null)
			OnMusicNotesCollected(amount);
		if(OnScoreUpdated != null)
			OnScoreUpdated(Score);
	}
	
	public static void SpecialBoxCollected() {
		if(Instance == null) {
			return;
		}
		
		if(OnSpecialBoxCollected != null)
			OnSpecialBoxCollected();
	}
	
	public static void BatteryCollected() {
		if(Instance == null) {
			return;
		}
		
		if(OnBatteryCollected != null)
			OnBatteryCollected();
	}
	
	public static void HeadphoneCollected() {
		if(Instance == null) {
			return;
		}
		
		// Recorded on the profile before listeners are told.
		Profile.HeadphoneCollected = true;
		if(OnHeadphoneCollected != null)
			OnHeadphoneCollected();
	}
	
	public static void BootsCollected() {
		if(Instance == null) {
			return;
		}
		
		Profile.BootsCollected = true;
		if(OnBootsCollected != null)
			OnBootsCollected();
	}
	
	public static void BatteryUpdated(float percent) {
		if(Instance == null) {
			return;
		}
		
		if(OnBatteryUpdated != null)
			OnBatteryUpdated(percent);
	}
	
	public static void PlayerRevived(WayToDeath wayToDeath) {
		if(Instance == null) {
			return;
		}
		
		if(OnPlayerRevived != null)
			OnPlayerRevived(wayToDeath);
	}
	
	/// <summary>
	/// Unlike the other raisers this skips the manager check, so it fires even with no manager in
	/// the scene.
	/// </summary>
	public static void GUIButtonOK() {
		if(OnGUIButton != null)
			OnGUIButton();
	}
	
	public static void GUIButtonError() {
	}
	
	public static void PowerUpEnabled(PowerUpName powerUp) {
		// Each of the five handled power-ups raises its own event; any other value does nothing.
		switch(powerUp) {
		case PowerUpName.Headphone:
			if(OnPlayerHeadphone != null)
				OnPlayerHeadphone();
			break;

		case PowerUpName.Boots:
			if(OnPlayerBoots != null)
				OnPlayerBoots();
			break;

		case PowerUpName.Dash:
			if(OnPlayerDashEnabled != null)
				OnPlayerDashEnabled();
			break;

		case PowerUpName.Invincibility:
			if(OnPlayerInvincibility != null)
				OnPlayerInvincibility();
			break;

		case PowerUpName.PlatformExtension:
			if(OnPlatformExtensionEnabled != null)
				OnPlatformExtensionEnabled();
			break;
		}
	}
	
	public static void PowerUpDisabled(PowerUpName powerUp) {
		// Only dash and platform extension have an end event; disabling other power-ups raises
		// nothing.
		switch(powerUp) {
		case PowerUpName.Dash:
			if(OnPlayerDashDisabled != null)
				OnPlayerDashDisabled();
			break;			

		case PowerUpName.PlatformExtension:
			if(OnPlatformExtensionDisabled != null)
				OnPlatformExtensionDisabled();
			break;
		}
	}
			
	private void Clean() {
		// Children are copied first so destroying them doesn't change the child collection while
		// it is being enumerated.
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in Storage) {
			children.Add(child.gameObject);
		}
		
		children.ForEach(delegate(GameObject child) {
			Spawner.Destroy(child);
		});
	}
}
