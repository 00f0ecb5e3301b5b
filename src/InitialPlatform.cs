using UnityEngine;

/// <summary>
/// Prepares the starting platform for the chosen game mode. On game init it enables the normal
/// interactions for Normal mode, or activates the tutorial interaction's object for Tutorial. On
/// reset it turns both off again. Subscriptions are made in Start and removed in OnDestroy.
/// </summary>
public class InitialPlatform : MonoBehaviour 
{
	public PlatformInteraction[] normalInteractions;
	public PlatformInteraction tutorialInteraction;
	
	void Start()
	{
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameReset += OnGameReset;
	}
	
	void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameReset -= OnGameReset;
	}
	
	void OnGameInit(GameMode gameMode)
	{
		switch (gameMode)
		{
		case GameMode.Normal:
			StartNormalGame();
			break;
		case GameMode.Tutorial:
			StartTutorial();
			break;
		}
	}
	
	void OnGameReset()
	{
		foreach (PlatformInteraction platformInteraction in normalInteractions)
		{
			platformInteraction.enabled = false;
		}
		tutorialInteraction.gameObject.SetActiveRecursively(false);
	}
	
	void StartNormalGame()
	{
		foreach (PlatformInteraction platformInteraction in normalInteractions)
		{
			platformInteraction.enabled = true;
		}
	}
	
	void StartTutorial()
	{
		tutorialInteraction.gameObject.SetActiveRecursively(true);
	}
}
