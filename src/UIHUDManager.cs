/*
 * Keeps the in-game HUD in step with static game events: heart sprites, distance and score labels,
 * the energy slider, a collectable-progress bar and a mission-completed banner. Handlers are
 * attached in Awake and detached in OnDestroy, and most write straight into their widgets.
 * Completed missions are queued and shown one at a time by Update, which toggles the banner tween
 * in, waits, toggles it out and waits for the tween before taking the next. Boots and headphone
 * pickups run a coroutine that steps the ContentStack through later screens and sets
 * Time.timeScale to 0 until OnPowerUpResumeClicked sets it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIHUDManager : MonoBehaviour {
	
	// HUD
	private ContentStack contentStack;
	
	/// <summary>
	/// Heart sprites in display order; slots below maxLifes are shown, the rest hidden.
	/// </summary>
	public UISprite[] health;
	public UILabel[] collectedNotes;
	public UILabel[] distance;
	/// <summary>
	/// Number of heart slots drawn, full or empty; set back to 3 on game reset and raised by
	/// OnExtraLife.
	/// </summary>
	private int maxLifes = 3;
	private int currentLife = 3;
	private string fullHeartName = "hud_lifeOn";
	private string emptyHeartName = "hud_lifeOff";
	public UILabel missionAcomplished;
	public GameObject distanceToCollectableBar;
	public UILabel distanceToCollectable;
	public UISprite collectableIcon;
	public UISprite missionIcon;
	public UISlider energy;
	public TweenPosition missionCompletedBar;
	/// <summary>
	/// Seconds a mission banner stays up, counted from when Update dequeues its mission.
	/// </summary>
	public float timeToRetract;
	private Mission currentMission;
	private float startingTime;
	/// <summary>
	/// True once the retract toggle has been sent, so the next timeout clears currentMission
	/// instead of toggling again.
	/// </summary>
	private bool retracted;
	/// <summary>
	/// Created in OnEnable and replaced on game reset, which drops any missions still waiting.
	/// </summary>
	private Queue<Mission> queuedMissions;
	/// <summary>
	/// Banner's local position, read on every enable and restored by OnGameReset.
	/// </summary>
	private Vector3 startPosition;
	
	// Powerup Collected
	public GameObject[] bootsCollectedScreens;
	public GameObject[] headphonesCollectedScreens;
	
	/// <summary>
	/// Subscribing here rather than in OnEnable keeps handlers receiving events while the component
	/// is disabled; OnDestroy detaches each one so the static events stop calling this instance.
	/// </summary>
	void Awake() {
		contentStack = GetComponent<ContentStack>();
		ContentManager.OnScreenChanged += OnScreenChanged;
		ContentStack.OnScreenChanged += OnScreenChanged;
		GameCycle.OnGameReset += OnGameReset;
		GameManager.OnLifeUpdated += OnLifeUpdated;
		GameManager.OnDistanceUpdated += OnDistanceUpdated;
		GameManager.OnScoreUpdated += OnScoreUpdated;
		GameManager.OnBatteryUpdated += OnBatteryUpdated;
		GameManager.OnExtraLife += OnExtraLife;
		GameManager.OnBootsCollected += OnBootsCollected;
		GameManager.OnHeadphoneCollected += OnHeadphoneCollected;
		MissionManager.OnMissionCompleted += OnMissionCompleted;
		CollectableManager.OnCollectableAlmostCompleted += OnCollectableAlmostCompleted;
		CollectableManager.OnCollectableCompleted += OnCollectableCompleted;
	}
	
	void OnEnable() {
		queuedMissions = new Queue<Mission>();
		startPosition = missionCompletedBar.transform.localPosition;
	}
	
	void OnDestroy() {
		ContentManager.OnScreenChanged -= OnScreenChanged;
		ContentStack.OnScreenChanged -= OnScreenChanged;
		GameCycle.OnGameReset -= OnGameReset;
		GameManager.OnLifeUpdated -= OnLifeUpdated;
		GameManager.OnDistanceUpdated -= OnDistanceUpdated;
		GameManager.OnScoreUpdated -= OnScoreUpdated;
		GameManager.OnBatteryUpdated -= OnBatteryUpdated;
		GameManager.OnExtraLife -= OnExtraLife;
		GameManager.OnBootsCollected -= OnBootsCollected;
		GameManager.OnHeadphoneCollected -= OnHeadphoneCollected;
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
		CollectableManager.OnCollectableAlmostCompleted -= OnCollectableAlmostCompleted;
		CollectableManager.OnCollectableCompleted -= OnCollectableCompleted;
	}
	
	/// <summary>
	/// Banner states are idle, shown and retracting. With timeToRetract 3 and a tween duration of
	/// 0.5: dequeued at t=10, toggled out once t&gt;13 with startingTime moved to 10.5, then
	/// released once t&gt;13.5 so the next mission can start.
	/// </summary>
	void Update() {
		if (queuedMissions.Count > 0 && currentMission == null) {
			currentMission = queuedMissions.Dequeue();
			startingTime = Time.time;
			retracted = false;
			missionIcon.spriteName = currentMission.Icon;
			missionAcomplished.text = currentMission.Description;
			// Each Toggle reverses the tween's direction, so this call shows the banner and the
			// one after the timeout hides it.
			missionCompletedBar.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
		}
		
		if (currentMission == null) {
			return;
		}
		
		if (Time.time - startingTime > timeToRetract) {
			if (!retracted) {
				missionCompletedBar.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
				// Pushes the deadline back by the tween's duration so the mission is released only
				// after the retract tween has had time to play.
				startingTime += missionCompletedBar.duration;
				retracted = true;
			} else {
				currentMission = null;
				retracted = false;
			}
		}
	}
	
	void Pause() {
		GameCycle.PauseGame();
	}
	
	/// <summary>
	/// An index below life gets a full heart, one below maxLifes an empty heart, and the rest are
	/// hidden; with life 2, maxLifes 3 and four sprites this gives full, full, empty, hidden.
	/// </summary>
	void UpdateHealthSprites(int life) {
		for (int i = 0; i < health.Length; i++) {
			if (i < life) {
				health[i].gameObject.active = true;
				health[i].spriteName = fullHeartName;
			} else if (i < maxLifes) {
				health[i].gameObject.active = true;
				health[i].spriteName = emptyHeartName;
			} else {
				health[i].gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// Shows the second screen, waits two seconds, sets Time.timeScale to 0, then shows two info
	/// pages two seconds apart.
	/// </summary>
	IEnumerator ShowPowerUpCollected(PowerUpName powerUpName) {
		contentStack.ShowSecondScreen();
		yield return StartCoroutine(InvokeHelper.WaitForSeconds(2));
		Time.timeScale = 0;
		contentStack.ShowThirdScreen();
		ChoosePowerUpInfo(powerUpName, 0);
		yield return StartCoroutine(InvokeHelper.WaitForSeconds(2));
		contentStack.ShowFourthScreen();
		ChoosePowerUpInfo(powerUpName, 1);
	}
	
	/// <summary>
	/// index picks the first or second info page of the kind; other power-up kinds activate
	/// nothing.
	/// </summary>
	void ChoosePowerUpInfo(PowerUpName powerUpName, int index) {
		switch(powerUpName) {
			case PowerUpName.Boots:
				bootsCollectedScreens[index].SetActiveRecursively(true);
				break;
			case PowerUpName.Headphone:
				headphonesCollectedScreens[index].SetActiveRecursively(true);
				break;
		}
	}
	
	/// <summary>
	/// Clears queued and displayed missions, snaps the banner back and stops any running power-up
	/// sequence; currentLife is left unchanged.
	/// </summary>
	void OnGameReset() {
		maxLifes = 3;
		queuedMissions = new Queue<Mission>();
		missionCompletedBar.transform.localPosition = startPosition;
		currentMission = null;
		contentStack.ShowFirstScreen();
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Hearts are redrawn only when the HUD or Menu screen becomes current, which picks up life
	/// changes made while other screens were showing.
	/// </summary>
	void OnScreenChanged(string previous, string current) {
		if (current != "HUD" && current != "Menu") {
			return;
		}
		UpdateHealthSprites(currentLife);
	}
	
	void OnLifeUpdated(int life) {
		currentLife = life;
		UpdateHealthSprites(currentLife);
	}
	
	/// <summary>
	/// Raises current and maximum together so the new slot is drawn full on the next redraw.
	/// </summary>
	void OnExtraLife(int extraLifes) {
		currentLife += extraLifes;
		maxLifes += extraLifes;
	}
	
	void OnDistanceUpdated(int distance) {
		foreach (UILabel distanceLabel in this.distance) {
			distanceLabel.text = "" + distance;
		}
	}
	
	void OnScoreUpdated(int score) {
		foreach (UILabel collectedNote in collectedNotes) {
			collectedNote.text = "" + score;
		}
	}
	
	void OnBatteryUpdated(float newEnergy) {
		energy.sliderValue = newEnergy;
	}
	
	void OnDistanceToCollectableUpdated(int newDistance) {
		distanceToCollectable.text = "" + newDistance;
	}
	
	/// <summary>
	/// The icon is set only when the bar first appears; later calls just refresh the metres left.
	/// </summary>
	void OnCollectableAlmostCompleted(Collectable completed, int remaining) {
		if (!distanceToCollectableBar.active) {
			collectableIcon.spriteName = completed.Icon;
			distanceToCollectableBar.SetActiveRecursively(true);
		}
		distanceToCollectable.text = remaining + "m";
	}
	
	void OnCollectableCompleted(Collectable completed) {
		if (distanceToCollectableBar.active) {
			distanceToCollectableBar.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Only queues the mission; Update shows it once the banner is free, so missions completed
	/// together appear in turn.
	/// </summary>
	void OnMissionCompleted(Mission mission) {
		queuedMissions.Enqueue(mission);
	}
	
	void OnBootsCollected() {
		StartCoroutine(ShowPowerUpCollected(PowerUpName.Boots));
	}
	
	void OnHeadphoneCollected() {
		StartCoroutine(ShowPowerUpCollected(PowerUpName.Headphone));
	}
	
	/// <summary>
	/// Undoes the time freeze from ShowPowerUpCollected and returns the HUD to its first screen.
	/// </summary>
	void OnPowerUpResumeClicked() {
		Time.timeScale = 1;
		contentStack.ShowFirstScreen();
	}
}
