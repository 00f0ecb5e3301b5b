using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the run lifecycle through Time.timeScale and static events. paused means time is frozen;
/// playing means the run has not ended.
/// </summary>
public class GameCycle : MonoBehaviour
{
	public static bool paused;
	private float startGameTime;
	private float lastGameTime;
	private static GameCycle _instance;
	public float timeIncrease = 2f;
	public float timeToGameOver = 3f;
	private float timeScale = 1f;
	
	public static bool playing = true;
	
	public static event Action OnGameLoaded;
	
	public static event Action<GameMode> OnGameInit;
	
	public static event Action<GameMode> OnGameModeChanged;
	
	public static event Action OnGamePaused;
	
	public static event Action OnGameResumed;
	
	public static event Action OnGameReset;
	
	public static event Action OnGameOver;
	
	public static event Action OnGameQuit;
	
	public static event Action OnGameUnloaded;
	
	private static GameCycle Instance
	{
		get
		{
			if (GameCycle._instance == null)
			{
				GameCycle._instance = (GameCycle)UnityEngine.Object.FindObjectOfType(typeof(GameCycle));
			}
			return GameCycle._instance;
		}
	}
	
	public static float Duration
	{
		get
		{
			if (GameCycle.Instance == null)
			{
				return 0f;
			}
			// Once the run ends, the duration stays fixed at the game-over moment.
			return (!GameCycle.playing) ? (GameCycle.Instance.lastGameTime - GameCycle.Instance.startGameTime) : (Time.time - GameCycle.Instance.startGameTime);
		}
	}
	
	private void OnEnable()
	{
		this.timeScale = 1f;
	}
	
	/// <summary>
	/// Listeners get one frame after OnGameLoaded before the game freezes, waiting for InitGame.
	/// </summary>
	private IEnumerator Start()
	{
		if (GameCycle.OnGameLoaded != null)
		{
			GameCycle.OnGameLoaded();
		}
		yield return null;
		this.Pause();
	}
	
	private void OnDestroy()
	{
		// timeScale is restored so a following scene does not stay frozen at 0.
		Time.timeScale = this.timeScale;
		if (GameCycle.OnGameUnloaded != null)
		{
			GameCycle.OnGameUnloaded();
		}
	}
	
	public static void InitGame(GameMode gameMode)
	{
		if (GameCycle.Instance == null)
		{
			return;
		}
		// playing is set before the listeners run, so they see an active run.
		GameCycle.playing = true;
		GameCycle.Instance.startGameTime = Time.time;
		GameCycle.Instance.Play();
		if (GameCycle.OnGameInit != null)
		{
			GameCycle.OnGameInit(gameMode);
		}
	}
	
	public static void ResetGame()
	{
		if (GameCycle.Instance == null)
		{
			return;
		}
		GameCycle.Instance.Pause();
		if (GameCycle.OnGameReset != null)
		{
			GameCycle.OnGameReset();
		}
	}
	
	public static void PauseGame()
	{
		if (GameCycle.Instance == null)
		{
			return;
		}
		GameCycle.Instance.Pause();
		if (GameCycle.OnGamePaused != null)
		{
			GameCycle.OnGamePaused();
		}
	}
	
	public static void ResumeGame()
	{
		if (GameCycle.Instance == null)
		{
			return;
		}
		GameCycle.Instance.Play();
		if (GameCycle.OnGameResumed != null)
		{
			GameCycle.OnGameResumed();
		}
	}
	
	public static void QuitGame()
	{
		if (GameCycle.OnGameQuit != null)
		{
			GameCycle.OnGameQuit();
		}
	}
	
	public static void GameOver(bool wait)
	{
		if (GameCycle.Instance == null)
		{
			return;
		}
		// Duration is frozen here, but time keeps running through the optional wait until
		// WaitAndGameOver pauses it.
		GameCycle.playing = false;
		GameCycle.Instance.lastGameTime = Time.time;
		GameCycle.Instance.StartCoroutine(GameCycle.Instance.WaitAndGameOver((!wait) ? 0f : GameCycle.Instance.timeToGameOver));
	}
	
	public static void ChangeGameMode(GameMode gameMode)
	{
		if (GameCycle.Instance == null)
		{
			return;
		}
		if (GameCycle.OnGameModeChanged != null)
		{
			GameCycle.OnGameModeChanged(gameMode);
		}
	}
	
	private void Pause()
	{
		Time.timeScale = 0f;
		GameCycle.paused = true;
	}
	
	private void Play()
	{
		Time.timeScale = this.timeScale;
		GameCycle.paused = false;
		GameCycle.playing = true;
	}
	
	private IEnumerator WaitAndGameOver(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Pausing and disabling come before OnGameOver, so listeners see a stopped game.
		this.Pause();
		GameCycle.playing = false;
		base.enabled = false;
		if (GameCycle.OnGameOver != null)
		{
			GameCycle.OnGameOver();
		}
		yield break;
	}
	
	private void OnApplicationPause()
	{
		// Only an active, unpaused run is paused, so OnGamePaused is not raised twice or after
		// game over.
		if (GameCycle.playing && !GameCycle.paused)
		{
			GameCycle.PauseGame();
		}
	}
}
