/*
 * Plays the end-of-run results: when its screen becomes active it builds count-up animations for
 * distance, best distance, coins, wallet total, missions and the running-meter bar, and starts
 * them together. Update is enabled only while they run; once every animation reports Done it swaps
 * the skip buttons for the normal buttons and, for a user who is not logged in, shows a one-time
 * login prompt with time stopped. Skip stops the coroutines and jumps each animation to its end.
 * Start, also run on every game reset, reinitialises the meter bar and missions.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UIResultsManager : MonoBehaviour {
	
	public LabelAnimation distance;
	public NewRecordAnimation bestDistance;
	public LabelAnimation coins;
	public LabelAnimation totalCoins;
	public ProgressBarAnimation accumulated;
	public MissionAnimation missions;
	public GameChangerResult gcResult;
	private List<IAnimation> animations;
	public List<GameObject> buttons;
	public List<GameObject> skipButtons;
	private int collectableIndex;
	private float collectableProgress;
	
	/// <summary>
	/// Set when animations start and cleared by Start, so the results animate only once per run.
	/// </summary>
	private bool animated;
	
	void Awake () {
		GameCycle.OnGameReset += OnGameReset;
	}
	
	void OnDestroy() {
		GameCycle.OnGameReset -= OnGameReset;
	}
	
	void OnCameraChanged(GameObject go) {
		if (GCUserDetails.GetInstance().isLoggedIn) {
			gcResult.Enable();
		}
		
		if (this.gameObject == go && !animated) {
			// Halts animation coroutines left from an earlier showing before starting new ones.
			StopAllCoroutines();
			
			foreach (GameObject g in skipButtons) {
				g.SetActiveRecursively(true);
			}
			
			foreach (GameObject g in buttons) {
				g.SetActiveRecursively(false);
			}
			
			Time.timeScale = 1;
			
			animations = new List<IAnimation>();
			
			animations.Add(distance.Update(0, GameManager.Distance));
			
			// On a new or tied best the record animation runs with equal start and end values;
			// otherwise the stored best is only printed.
			if (GameManager.Distance >= Profile.BestRun) {		
				animations.Add(bestDistance.Update(Profile.BestRun, Profile.BestRun));
			} else {
				bestDistance.label.text = Profile.BestRun.ToString();
			}
		
			animations.Add(coins.Update(0, GameManager.Score));
			animations.Add(totalCoins.Update(0, Wallet.GetCurrentCoins()));
			animations.Add(missions.Update(GameManager.Missions, MissionManager.ActiveMissions));
			animations.Add(accumulated.Update(RunningMeterManager.RunningMeters));
		
			StartCoroutine(Animate());
		}
	}
	
	void Start() {
		// Set initial meter progress bar
		accumulated.Init(RunningMeterManager.Index, RunningMeterManager.RunningMeters);
		missions.Init(MissionManager.ActiveMissions);
		// Update stays off until Animate turns it on, since animations is null before the first
		// showing.
		animated = enabled = false;
	}
	
	void Update() {
		if (animations.All((a) => a.Done)) {		
			if (GCUserDetails.GetInstance().isLoggedIn) {
				gcResult.Enable();
			} else if (Profile.FirstNotification) {
				string title = "Warning";
				string message = "You must be logged in to acquire GameChange. Would you like to log in?";
				List<Popup.Button> buttons = new List<Popup.Button>();
				buttons.Add(new Popup.Button("Yes", Confirmed));
				buttons.Add(new Popup.Button("No", Canceled));
				Popup.ShowMessage(title, message, buttons);
				Profile.FirstNotification = false;
				// Time stays at 0 while the popup is open; Canceled sets it back to 1.
				Time.timeScale = 0;
			}
			
			foreach (GameObject g in skipButtons) {
				g.SetActiveRecursively(false);
			}
			
			foreach (GameObject g in this.buttons) {
				g.SetActiveRecursively(true);
			}
			
			enabled = false;
		}
	}
	
	void Facebook() {
		Social.Show("FacebookOnResults");
	}
	
	void Rank() {
		Leaderboard.Open("Score");
	}
	
	void Twitter() {
		Social.Show("TwitterOnResults");
	}
	
	void Quit() {
		GameCycle.QuitGame();
		Application.LoadLevel("MainMenuScene");
	}
	
	void PlayAgain() {
		GameCycle.ResetGame();
	}
	
	void Skip() {
		StopAllCoroutines();
		
		foreach (IAnimation animation in animations) {
			animation.Skip();
		}
	}
	
	void Back() {}
	
	void Confirmed() {
		GCManager.GoToPage(GCManager.PageName.Login_Page);
	}
	
	void Canceled() {
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Starts each animation's own coroutine so they play in parallel; this coroutine ends after
	/// one frame.
	/// </summary>
	IEnumerator Animate() {
		animated = enabled = true;
		foreach (IAnimation anim in animations) {
			StartCoroutine(anim.Animate());
		}
		
		yield return null;
	}
	
	void OnGameReset() {
		Start();
	}
}
