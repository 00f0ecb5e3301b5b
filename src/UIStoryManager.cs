/*
 * Plays the story as timed pages, then starts the game. Showing its screen activates page 0;
 * Update fades the current page every individualScreenTime seconds of real time, and
 * OnAnimationEnd moves on once that page reports Played. Past the last page it starts the game in
 * the chosen mode and disables itself.
 */
using UnityEngine;

public class UIStoryManager : MonoBehaviour {
	
	public ChangeImageAnimation[] storyPage;
	/// <summary>
	/// Index of the next page to activate, so the page on screen is currentPage-1.
	/// </summary>
	private int currentPage;
	public UICurrentMissionsManager currentMissionsManager;
	public float individualScreenTime = 3;
	private float lastTime;
	
	void Awake() {
		GameCycle.OnGameReset += OnGameReset;
	}
	
	void OnDestroy() {
		GameCycle.OnGameReset -= OnGameReset;
	}

	// Use this for initialization
	void Start () {
		currentPage = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Uses real time, so pages advance even while timeScale is 0.
		if (lastTime < Time.realtimeSinceStartup) {
			lastTime = Time.realtimeSinceStartup + individualScreenTime;
			CloseAnimation();
		}
	}
	
	public void ActivateScreen(int index) {
		if (index >= storyPage.Length) {
			GameCycle.InitGame(currentMissionsManager.ModeSelected);
			enabled = false;
		} else {
			lastTime = Time.realtimeSinceStartup + 0.6f + individualScreenTime;
			if (storyPage[index] != null) {
				storyPage[index].enabled = true;
			}
		}
	}
	
	void Close() {
		storyPage[currentPage-1].enabled = false;
		ActivateScreen(currentPage++);
	}
	
	void OnCameraChanged(GameObject go) {
		if (gameObject != go)
		{
			enabled = false;
			return;
		}
		
		ActivateScreen(currentPage++);
		
		enabled = true;
		
	}
	
	void CloseAnimation() {
		storyPage[currentPage-1].FadeOut();
	}
	
	void OnAnimationEnd() {
		if (storyPage[currentPage-1].Played) Close();
	}
	
	/// <summary>
	/// Rewinds to page 0 and clears each page's Played flag so the story can replay.
	/// </summary>
	void OnGameReset() {
		currentPage = 0;
		foreach (ChangeImageAnimation c in storyPage) {
			c.Played = false;
		}
	}
}
