/*
 * Drives the in-game UI screens from game-cycle events and the Escape key. Awake registers nine
 * screen objects in cameras and subscribes seven handlers to static GameCycle events, which
 * OnDestroy removes. Each handler reshapes the screens stack and switches to one screen, while
 * Update acts on the name last stored by SetScreen.
 */
using UnityEngine;
using System;

public class GameContentManager : ContentManager {

	public GameObject pause;
	public GameObject currentMissions;
	public GameObject inGame;
	public GameObject equips;
	public GameObject collectables;
	public GameObject store;
	public GameObject results;
	public GameObject tutorial;
	public GameObject story;
	public static event Action<bool> OnJumpButton;

	/// <summary>
	/// Reads the event directly, so at least one subscriber must be attached before this is called.
	/// </summary>
	public static Delegate[] JumpS ()
	{
		return OnJumpButton.GetInvocationList ();
	}

	protected override void Awake ()
	{
		base.Awake ();

		// Appends to the list already present after base.Awake rather than replacing it.
		cameras.Add (pause);
		cameras.Add (currentMissions);
		cameras.Add (inGame);
		cameras.Add (results);
		cameras.Add (equips);
		cameras.Add (collectables);
		cameras.Add (store);
		cameras.Add (tutorial);
		cameras.Add (story);

		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameModeChanged += OnGameModeChanged;
		GameCycle.OnGameResumed += OnGameResumed;
		GameCycle.OnGameOver += OnGameOver;
		GameCycle.OnGamePaused += OnGamePaused;
		GameCycle.OnGameReset += OnGameReset;
	}
	
	/// <summary>
	/// Static events keep references to their handlers, so every subscription made in Awake is
	/// undone here.
	/// </summary>
	void OnDestroy ()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameModeChanged -= OnGameModeChanged;
		GameCycle.OnGameResumed -= OnGameResumed;
		GameCycle.OnGameOver -= OnGameOver;
		GameCycle.OnGamePaused -= OnGamePaused;
		GameCycle.OnGameReset -= OnGameReset;
	}
	
	void Update () {
		// GetKey is true on every frame the key is held; blockInput lets one press act once, and
		// it clears only on a frame without Escape.
		if(Input.GetKey(KeyCode.Escape)){
			if(blockInput){
				return;
			}
			print(currentScreen);
			if( currentScreen == "HUD"){
				GameCycle.PauseGame();
			} else if(currentScreen == "Pause"){
				GameCycle.ResumeGame();
			} else if(currentScreen == "Results"){
				GameCycle.QuitGame();
				Application.LoadLevel("MainMenuScene");
			} else if(currentScreen == "Store" ||
				currentScreen == "Upgrades" ||
				currentScreen == "Consumables" ||
				currentScreen == "Coins"){
				store.GetComponent<UIStoreManager>().ResetCheckbox();
				Back();
			} else if(currentScreen == "Popup"){
				// Closes the popup within its stack and reports Store as current, so the next
				// Escape takes the store branch.
				currentStack.Back();
				currentScreen = "Store";
			}
			blockInput = true;
		} else {
			blockInput = false;
		}
	}
	
	void ChangeToPause ()
	{
		ChangeTo (pause);
	}

	void ChangeToCurrentMissions ()
	{
		ChangeTo (currentMissions);
	}

	public void ChangeToInGame ()
	{
		background.Deactivate ();
		ChangeTo (inGame);
	}

	public void ChangeToStory ()
	{
		background.Deactivate ();
		ChangeTo (story);
	}

	void ChangeToEquips ()
	{
		ChangeTo (equips);
	}

	void ChangeToCollectables ()
	{
		ChangeTo (collectables);
	}

	void ChangeToStore ()
	{
		ChangeTo (store);
	}

	void ChangeToResults ()
	{
		ChangeTo (results);
	}

	void ChangeToTutorial ()
	{
		background.Deactivate ();
		ChangeTo (tutorial);
	}

	void OnGameLoaded ()
	{
		Show ();
		ChangeToCurrentMissions ();
	}
	
	void OnGameInit (GameMode gameMode)
	{
		background.Deactivate ();
		// Drops the top screens entry; Normal mode then opens equips, and any other mode opens the
		// tutorial directly.
		screens.Pop ();
		if (gameMode == GameMode.Normal) {
			ChangeToEquips ();
		} else {
			ChangeTo(tutorial);				
		}
	}
	
	void OnGameModeChanged (GameMode gameMode)
	{
		screens.Pop ();
		if (gameMode == GameMode.Normal) {
			ChangeToInGame ();
		}
	}
	
	void OnGameResumed ()
	{
		background.Deactivate ();
		Back ();
	}
	
	void OnGameOver ()
	{
		Show ();
		screens.Pop ();
		ChangeToResults ();
	}
	
	void OnGamePaused ()
	{
		Show ();
		ChangeToPause ();
	}
	
	void OnGameReset ()
	{
		// Empties the whole history rather than popping one entry.
		screens.Clear ();
		ChangeToCurrentMissions ();
	}

	private void JumpPress ()
	{
		if(OnJumpButton != null)	OnJumpButton(true);
	}
	
	private void JumpRelease ()
	{
		if(OnJumpButton != null)	OnJumpButton(false);
	}

	/// <summary>
	/// Stores the name that Update matches on Escape; stack is used only by the Popup case.
	/// </summary>
	public void SetScreen (string name, ContentStack stack = null)
	{
		currentScreen = name;
		currentStack = stack;
	}
}
