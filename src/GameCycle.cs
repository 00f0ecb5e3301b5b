/*
 * Holds the global game state and drives it through static calls that set Time.timeScale and raise
 * matching events. Loading raises OnGameLoaded and pauses one frame later. InitGame starts the
 * clock and unpauses, while PauseGame, ResumeGame and ResetGame toggle the time scale around their
 * events. GameOver freezes the duration and, after an optional delay, pauses, disables this
 * component and raises OnGameOver.
 */
using System;
using System.Collections;
using UnityEngine;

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
			if (_instance == null)
			{
				_instance = (GameCycle)FindObjectOfType(typeof(GameCycle));
			}
			return _instance;
		}
	}
	
	public static float Duration
	{
		get
		{
			if (Instance == null)
			{
				return 0f;
			}
			// Time.time stops advancing while the time scale is 0, so pauses add nothing to the
			// duration. After game over, the value stays frozen at lastGameTime.
			return playing ? (Time.time - Instance.startGameTime) : (Instance.lastGameTime - Instance.startGameTime);
		}
	}
	
	private void OnEnable()
	{
		timeScale = 1f;
	}
	
	private IEnumerator Start()
	{
		if (OnGameLoaded != null)
		{
			OnGameLoaded();
		}
		// Pausing is deferred to the next frame, after OnGameLoaded has been raised.
		yield return null;
		Pause();
	}
	
	private void OnDestroy()
	{
		// Puts the time scale back to this component's normal value so that a frozen scale does
		// not outlive it.
		Time.timeScale = timeScale;
		if (OnGameUnloaded != null)
		{
			OnGameUnloaded();
		}
	}
	
	public static void InitGame(GameMode gameMode)
	{
		if (Instance == null)
		{
			return;
		}
		playing = true;
		Instance.startGameTime = Time.time;
		Instance.Play();
		if (OnGameInit != null)
		{
			OnGameInit(gameMode);
		}
	}
	
	public static void ResetGame()
	{
		if (Instance == null)
		{
			return;
		}
		Instance.Pause();
		if (OnGameReset != null)
		{
			OnGameReset();
		}
	}
	
	public static void PauseGame()
	{
		if (Instance == null)
		{
			return;
		}
		Instance.Pause();
		if (OnGamePaused != null)
		{
			OnGamePaused();
		}
	}
	
	public static void ResumeGame()
	{
		if (Instance == null)
		{
			return;
		}
		Instance.Play();
		if (OnGameResumed != null)
		{
			OnGameResumed();
		}
	}
	
	public static void QuitGame()
	{
		if (OnGameQuit != null)
		{
			OnGameQuit();
		}
	}
	
	public static void GameOver(bool wait)
	{
		if (Instance == null)
		{
			return;
		}
		playing = false;
		Instance.lastGameTime = Time.time;
		// WaitForSeconds counts scaled time, so the delay only runs while the time scale is above
		// 0.
		Instance.StartCoroutine(Instance.WaitAndGameOver(wait ? Instance.timeToGameOver : 0f));
	}
	
	public static void ChangeGameMode(GameMode gameMode)
	{
		if (Instance == null)
		{
			return;
		}
		if (OnGameModeChanged != null)
		{
			OnGameModeChanged(gameMode);
		}
	}
	
	private void Pause()
	{
		Time.timeScale = 0f;
		paused = true;
	}
	
	private void Play()
	{
		Time.timeScale = timeScale;
		paused = false;
		playing = true;
	}
	
	private IEnumerator WaitAndGameOver(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Pause();
		playing = false;
		enabled = false;
		if (OnGameOver != null)
		{
			OnGameOver();
		}
	}
	
	private void OnApplicationPause()
	{
		// Only a running, unpaused game is paused here, so the pause event is not raised twice.
		if (playing && !paused)
		{
			GameCycle.PauseGame();
		}
	}
}
