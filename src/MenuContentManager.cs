/*
 * Switches between the main-menu screens and handles Escape per screen: it quits from the main
 * menu, returns to it from sub-screens, or steps back inside a popup or options stack. Start opens
 * the main menu.
 */
using UnityEngine;

public class MenuContentManager : ContentManager {
	
	public GameObject mainMenu;
	public GameObject chooseCharacter;
	public GameObject store;
	public GameObject collectables;
	public GameObject loading;

	protected override void Awake ()
	{
		base.Awake ();
		// Replaces whatever list base.Awake left with a new one holding only these five screens.
		cameras = new System.Collections.Generic.List<GameObject> ();
		cameras.Add (mainMenu);
		cameras.Add (chooseCharacter);
		cameras.Add (store);
		cameras.Add (collectables);
		cameras.Add (loading);
	}
	
	void Start ()
	{
		ChangeToMainMenu ();
	}
	
	void Update () {
		// Uses the same once-per-press latch as the game manager: blockInput is set after acting
		// and cleared on any frame without Escape.
		if(Input.GetKey(KeyCode.Escape)){
			if(blockInput){
				return;
			}
			if(currentScreen == "MainMenu"){
				Application.Quit();
			} else if(currentScreen == "ChooseCharacter"){
				ChangeToMainMenu();
			} else if(currentScreen == "Store" ||
					  currentScreen == "Upgrades" ||
					  currentScreen == "Consumables" ||
					  currentScreen == "Coins"){
				store.GetComponent<UIStoreManager>().ResetCheckbox();
				ChangeToMainMenu();
			}else if(currentScreen == "Collectables" ||
				currentScreen == "Facts" ||
				currentScreen == "Pictures" ||
				currentScreen == "SoundTracks" ||
				currentScreen == "Wallpapers"){	
				collectables.GetComponent<UICollectableManager>().ResetCheckbox();
				ChangeToMainMenu();
			} else if(currentScreen == "Popup"){
				currentStack.Back();
				currentScreen = "Store";
			} else if(currentScreen == "Options" || currentScreen == "Credits"){
				// Unlike the Popup branch, currentScreen is not reset here.
				currentStack.Back();
			}
			blockInput = true;
		} else {
			blockInput = false;
		}
	}

	void ChangeToMainMenu ()
	{
		Show ();
		ChangeTo (mainMenu);
	}

	void ChangeToChooseCharacter ()
	{
		ChangeTo (chooseCharacter);
	}

	void ChangeToStore ()
	{
		ChangeTo (store);
	}

	void ChangeToCollectables ()
	{
		ChangeTo (collectables);
	}

	public void ChangeToLoading()
	{
		ChangeTo (loading);
	}
	
	public void SetScreen (string name, ContentStack stack = null)
	{
		currentScreen = name;
		currentStack = stack;
	}
}
