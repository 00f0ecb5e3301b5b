// The game scene's jobs, played as a player would: the story, the tutorial, runs with their notes, obstacles,
// falls, equips, power-ups and floors, pause, the results, missions kept across launches and the leaderboard.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the Fixture constructor's reset engine, temporary data folder and cleared
/// statics, and Dispose fails the test if any script threw along the way.
/// </summary>
public class Game : Fixture
{
	/// <summary>
	/// Looked up again on every read, so it follows whatever GameManager.Player is at that moment,
	/// including after a Restart.
	/// </summary>
	static Health Health { get { return GameManager.Player.GetComponent<Health>(); } }

	/// <summary>
	/// Runs advance along x, so the tests prove progress by reading X before a wait and checking
	/// that it grew afterwards.
	/// </summary>
	static float X { get { return GameManager.Player.transform.position.x; } }

	/// <summary>An object of the platforms' kinds put into the run, as a platform spawns it.</summary>
	static void Place(Platform.InteractionObject type, Vector3 position)
	{
		// Positions are absolute world points, so callers offset them from X to put the object in
		// the runner's way a few units ahead.
		Spawner.Spawn(PlatformObjectManager.GetPrefab(type), position, Quaternion.identity, GameManager.Storage);
	}

	/// <summary>Runs on without jumping until the runner falls and the results come up.</summary>
	static void FallOff()
	{
		// No input is sent here, so only the missing jumps can bring the fall. The limit of 60 s
		// is 1800 frames of 1/30 s.
		Assert.True(WaitFor(() => Shown() == "Results", 60f), "the runner never fell");
	}

	/// <summary>A story page fades in when it comes up.</summary>
	static bool PageUp(int page) { return Find("Page" + page).transform.Find("Text").GetComponent<UILabel>().color.a == 1f; }

	/// <summary>
	/// Unlike StartRun, this test leaves Profile.FirstGame as the reset left it, so the start
	/// button leads into the story instead of straight into the run.
	/// </summary>
	[Fact]
	public void TheFirstStartPlaysTheStoryThenTheRun()
	{
		StartGameScene();
		Send("CurrentMissions", "OnStartClicked");
		Assert.Equal("Story", Shown());
		Assert.Equal(0f, Time.timeScale);
		// Each wait needs the next page fully faded in and the previous one no longer fully
		// opaque, which proves the pages come in order and not merely that they exist.
		Assert.True(WaitFor(() => PageUp(1), 1f));
		Assert.True(WaitFor(() => PageUp(2) && !PageUp(1), 5f));
		Assert.True(WaitFor(() => PageUp(3) && !PageUp(2), 5f));
		Assert.True(WaitFor(() => Shown() == "Equips", 5f));
		Assert.True(GameCycle.playing && !GameCycle.paused);
		Assert.False(Profile.FirstGame);
		Assert.True(WaitFor(() => Shown() == "HUD", 4f));
		// Once the HUD is up, one second is 30 frames, and moving more than 5 units in that time
		// shows the run is really under way.
		float x = X;
		Wait(1f);
		Assert.True(X > x + 5f);
	}

	[Fact]
	public void TheRunnersClipsTheBackgroundAndTheHitFlashFollowTheRun()
	{
		StartRun();
		Animation clips = GameManager.Player.GetComponentInChildren<Animation>();
		// This is the background's texture offset before any movement; the later NotEqual proves
		// that the background scrolled while the jump played out.
		Vector2 scrolled = UnityEngine.Object.FindObjectOfType<MaterialOffset>().material.mainTextureOffset;
		Assert.True(clips.IsPlaying("run"));
		// Wait(0.1f) rounds to 3 frames of 1/30 s: a short press, which should give the "upwards"
		// clip right away and "downwards" and "run" after it.
		Jump(true);
		Wait(0.1f);
		Jump(false);
		Assert.True(clips.IsPlaying("upwards"));
		Assert.True(WaitFor(() => clips.IsPlaying("downwards"), 1f));
		Assert.True(WaitFor(() => clips.IsPlaying("run"), 2f));
		Assert.NotEqual(scrolled, UnityEngine.Object.FindObjectOfType<MaterialOffset>().material.mainTextureOffset);
		// A cone in the way: the flash and its particles come on, then go away.
		Place(Platform.InteractionObject.Cone, new Vector3(X + 2f, 0f, 0f));
		HealthFX flash = GameManager.Player.GetComponent<HealthFX>();
		Assert.True(WaitFor(() => flash.enabled && Find("HitParticles(Clone)") != null, 1f));
		// One cone takes one life. Runs start with 3 lives (asserted in other tests), so 2 means
		// the hit counted exactly once.
		Assert.Equal(2, Health.Lives);
		// A second hit while it flashes makes the flash last on past the first one's end.
		Wait(1f);
		Place(Platform.InteractionObject.Cone, new Vector3(X + 2f, 0f, 0f));
		Assert.True(WaitFor(() => Health.Lives == 1, 1f));
		// More than a second has passed since the first hit. The flash being still on here is what
		// shows the second hit extended it.
		Wait(1f);
		Assert.True(flash.enabled);
		// Both the flash component and the particle clone must be gone; Find only sees objects
		// that are active and on show.
		Assert.True(WaitFor(() => !flash.enabled && Find("HitParticles(Clone)") == null, 3f));
	}

	/// <summary>
	/// The headphone is placed 4 units straight above the cone. Within 2 s the runner is expected
	/// both to collect it and to lose a life to the cone beneath it.
	/// </summary>
	[Fact]
	public void APowerUpThatFallsThroughAnObstacleLandsForTheRunnerAndTheObstacleStillHits()
	{
		StartRun();
		Wait(1f);
		// 8 units ahead is farther than the X + 2 used for plain hits. That leaves room for the
		// headphone to come down before the runner arrives.
		Vector3 ahead = new Vector3(X + 8f, 0f, 0f);
		Place(Platform.InteractionObject.Cone, ahead);
		Place(Platform.InteractionObject.Headphone, ahead + new Vector3(0f, 4f, 0f));
		Assert.True(WaitFor(() => Profile.HeadphoneCollected && Health.Lives == 2, 2f));
	}

	/// <summary>
	/// Profile.FirstGame is cleared before the click so that the tutorial, not the story, follows
	/// the tutorial button.
	/// </summary>
	[Fact]
	public void TheTutorialStepsFreezeForEachJumpThenHandOverToNormalMode()
	{
		StartGameScene();
		Profile.FirstGame = false;
		Send("CurrentMissions", "OnTutorialClicked");
		Assert.Equal("Tutorial", Shown());
		Assert.True(WaitFor(() => Find("Dialog") != null && Label("Dialog", "Text").StartsWith("Run across"), 3f));
		// For each hint the test waits for the freeze (timeScale 0), checks the dialog text, then
		// holds jump for about 10 frames. After the release the game must run at timeScale 1
		// again.
		foreach (string hint in new[] { "Press jump", "Hold jump" }) {
			Assert.True(WaitFor(() => Time.timeScale == 0f, 5f));
			Assert.StartsWith(hint, Label("Dialog", "Text"));
			Jump(true);
			Wait(0.35f);
			Jump(false);
			Assert.Equal(1f, Time.timeScale);
		}
		// Play does the jumping itself at roof edges and obstacles until the HUD replaces the
		// tutorial. The runner must still have all 3 lives.
		Assert.True(Play(() => Shown() == "HUD", 10f));
		Assert.True(GameCycle.playing);
		Assert.Equal(3, Health.Lives);
		Assert.Null(Find("Dialog"));
	}

	[Fact]
	public void ARunCollectsNotesBreaksAndEvadesObstaclesThenFallsAndPaysTheNotes()
	{
		Profile.BootsCollected = true; // from an earlier run: the boots break obstacles while they have charge
		StartRun();
		int evaded = 0;
		// The counter hangs on a static event, so the finally removes it even when an assert
		// throws. Without that, it would keep firing in later tests.
		Action onEvaded = () => evaded++;
		GameManager.OnObstacleEvaded += onEvaded;
		try {
			// With the boots already owned, the test waits up to 12 s for GameManager.Obstacles to
			// rise above zero, before Play has to evade one as well.
			Assert.True(WaitFor(() => GameManager.Obstacles > 0, 12f));
			Assert.True(Play(() => evaded > 0 && GameManager.Score >= 5, 20f));
		} finally {
			GameManager.OnObstacleEvaded -= onEvaded;
		}
		Assert.Equal(GameManager.Score.ToString(), Label("HUD", "Notes"));
		Assert.Equal(3, Health.Lives);
		FallOff();
		Assert.False(GameCycle.playing);
		// The Fixture deletes all PlayerPrefs, so the wallet matching the score means the notes
		// were paid in one to one after the fall.
		Assert.Equal(GameManager.Score, Wallet.GetCurrentCoins());
	}

	[Fact]
	public void EquipsBuyAnExtraLifeAndADashOrUseAHeldExtraChance()
	{
		Application.LoadLevel(Scenes.Menu);
		// With 225 coins the test buys the extra chance, then spends $50 on the extra life,
		// leaving 100. So 225 − price − 50 = 100 gives the chance a price of 75.
		Wallet.AddCoins(225);
		Assert.Equal(Store.Status.BuySuccesfull, Store.BuyItem(Inventory.GetItem("extraChance")));
		StartGameScene();
		Profile.FirstGame = false;
		Send("CurrentMissions", "OnStartClicked");
		// The equip buttons show a price for what is bought on the spot and a held count ("x1")
		// for the extra chance bought before.
		Assert.Equal(new[] { "$50", "x1", "$100" }, new[] { "ExtraLife", "ExtraChance", "Dash" }.Select(b => Label(b, "Label")));
		Send("Equips", "OnextraLifeLabelClicked");
		Assert.Equal("HUD", Shown());
		// The extra life raises 3 lives to 4; the fourth HUD sprite is lit and no fifth one
		// exists.
		Assert.Equal(4, Health.Lives);
		Assert.Equal("hud_lifeOn", Find("Life4").GetComponent<UISprite>().spriteName);
		Assert.Null(Find("Life5"));
		Assert.Equal(100, Wallet.GetCurrentCoins());

		// Escape pauses and Restart goes back to the missions screen, so each equip is tried on a
		// fresh run.
		Key(KeyCode.Escape);
		Send("Pause", "Restart");
		Send("CurrentMissions", "OnStartClicked");
		Send("Equips", "OnextraChanceLabelClicked");
		Assert.True(Health.extraChance);
		// Using the held chance takes it from the inventory but costs no coins, so the wallet
		// stays at 100.
		Assert.Equal(0, ((ConsumableItem)Inventory.GetItem("extraChance")).Quantity);
		Assert.Equal(100, Wallet.GetCurrentCoins());

		Key(KeyCode.Escape);
		Send("Pause", "Restart");
		Send("CurrentMissions", "OnStartClicked");
		float x = X;
		Send("Equips", "OndashLabelClicked");
		Assert.True(GameManager.Player.GetComponent<Dash>().enabled);
		// The dash costs the remaining $100. It must then switch itself off within 10 s, after
		// carrying the runner more than 40 units.
		Assert.Equal(0, Wallet.GetCurrentCoins());
		Assert.True(WaitFor(() => !GameManager.Player.GetComponent<Dash>().enabled, 10f));
		Assert.True(X > x + 40f);
		Assert.True(GameCycle.playing);
	}

	/// <summary>Earlier finished runs: more of them than the games the giver waits for.</summary>
	static void EarlierRuns(int count)
	{
		// Each call records one finished run of 40 through Profile.RunFinished. Two calls lead to
		// the headphone, three (with the headphone already held) to the boots.
		for (int i = 0; i < count; i++) Profile.RunFinished(40);
	}

	[Fact]
	public void TheHeadphoneGivenAfterEarlierRunsPullsTheNotesOnItsCharge()
	{
		EarlierRuns(2);
		StartRun();
		Headphone headphone = GameManager.Player.GetComponentInChildren<Headphone>();
		Assert.True(WaitFor(() => headphone.enabled, 6f));
		Assert.True(Profile.HeadphoneCollected);
		Assert.True(headphone.UsingEffect);
		Assert.Equal("Head", Find("HeadphoneMesh").transform.parent.name);
		Assert.NotNull(Find("HeadphoneParticles"));
		Assert.True(WaitFor(() => Find("PowerUpInfo1") != null, 6f));
		Assert.False(Find("PowerUpInfo1").transform.Find("Boots").gameObject.active);
		// The second info card stops time (timeScale 0) until its resume button is sent.
		Assert.True(WaitFor(() => Find("PowerUpInfo2") != null && Time.timeScale == 0f, 6f));
		Assert.False(Find("PowerUpInfo2").transform.Find("Boots").gameObject.active);
		Send("HUD", "OnPowerUpResumeClicked");
		Assert.Equal(1f, Time.timeScale);
		// A note above the runner's reach comes to it.
		Place(Platform.InteractionObject.MusicNote, new Vector3(X + 4f, 3.5f, 0f));
		// The score is taken before the note can be reached; a rise within 2 s shows the
		// headphone's pull brought in a note placed 3.5 units up.
		int score = GameManager.Score;
		Assert.True(WaitFor(() => GameManager.Score > score, 2f));
	}

	[Fact]
	public void TheBootsGivenAfterTheHeadphoneGiveAJumpInTheAir()
	{
		EarlierRuns(3);
		Profile.HeadphoneCollected = true;
		StartRun();
		Boots boots = GameManager.Player.GetComponentInChildren<Boots>();
		Assert.True(WaitFor(() => boots.enabled, 6f));
		// Holding the boots raises the runner's JumpCount to 2: one jump from the ground and one
		// in the air.
		Assert.Equal(2, GameManager.Player.GetComponent<MoveController>().JumpCount);
		Assert.Equal("Feet", Find("LeftBoot").transform.parent.name);
		Assert.True(WaitFor(() => Find("PowerUpInfo1") != null, 6f));
		Assert.False(Find("PowerUpInfo1").transform.Find("Headphones").gameObject.active);
		Assert.True(WaitFor(() => Find("PowerUpInfo2") != null, 6f));
		Assert.False(Find("PowerUpInfo2").transform.Find("Headphones").gameObject.active);
		Send("HUD", "OnPowerUpResumeClicked");
		// Two presses: one from the roof, one in the air.
		int jumps = 0;
		Action onDouble = () => jumps++;
		GameManager.OnDoubleJump += onDouble;
		try {
			// The first press lasts 3 frames and is followed by a 9-frame gap, so the second press
			// comes while the runner is still airborne. That should raise OnDoubleJump exactly
			// once.
			Jump(true);
			Wait(0.1f);
			Jump(false);
			Wait(0.3f);
			Jump(true);
			Wait(0.1f);
			Jump(false);
		} finally {
			GameManager.OnDoubleJump -= onDouble;
		}
		Assert.Equal(1, jumps);
		Assert.True(WaitFor(() => Find("DoubleJumpParticles(Clone)") != null, 2f));
		// With the headphone's magnet on too, the boots still reach the obstacles and break them.
		Assert.True(WaitFor(() => GameManager.Obstacles > 0, 12f));
		Assert.NotNull(Find("BrokenParticles(Clone)"));
	}

	[Fact]
	public void ASpecialBoxGivesADashThenInvincibilityAndExtendsTheRoofsAhead()
	{
		StartRun();
		Wait(1f);
		// The box is placed 3 units ahead at height 1.5, within the runner's path, so it is hit
		// without a jump.
		Place(Platform.InteractionObject.SpecialBox, new Vector3(X + 3f, 1.5f, 0f));
		Dash dash = GameManager.Player.GetComponent<Dash>();
		float x = X;
		Assert.True(WaitFor(() => dash.enabled, 1f));
		Assert.NotNull(Find("Comet"));
		Assert.NotNull(Find("BoxParticles(Clone)"));
		Assert.True(Health.Invincible);
		Assert.NotNull(Find("Extension"));
		// The dash must end within 10 s after covering more than 30 units. Invincibility has to
		// outlast it, with the comet gone and a trail left, and then end within 1.5 s.
		Assert.True(WaitFor(() => !dash.enabled, 10f));
		Assert.True(X > x + 30f);
		Assert.True(Health.Invincible);
		Assert.True(Find("Trail") != null && Find("Comet") == null);
		Assert.True(WaitFor(() => !Health.Invincible, 1.5f));
		Assert.Null(Find("Trail"));
		Assert.True(GameCycle.playing);
	}

	[Fact]
	public void AnElevatorTakesTheRunnerIntoTheBuildingFloorAndAFallThereBackToTheStreet()
	{
		StartRun();
		int began = 0;
		Action onBegin = () => began++;
		FloorTransition.OnBegin += onBegin;
		try {
			// Play can take up to 60 s to reach an elevator. OnBegin firing once shows a single
			// floor transition, and every queued platform must then show its Building part.
			Assert.True(Play(() => FloorManager.CurrentFloor == Platform.Floor.Building, 60f));
			Assert.Equal(1, began);
			foreach (GameObject platform in PlatformManager.PlatformQueue) {
				Assert.True(platform.transform.Find("Building").gameObject.active);
				Assert.False(platform.transform.Find("Street").gameObject.active);
			}
			Assert.True(GameCycle.playing);
			// A fall into the gap after a building roof is no death: back to the street on the roof
			// after the gap, not on the one with the elevator again.
			float end = PlatformManager.CurrentPlatform.GetComponent<PlatformPosition>().WorldEnd().x;
			// The test drops the runner just past the current roof's end and below
			// GameManager.MinHeight, imitating a fall into the gap.
			GameManager.Player.transform.position = new Vector3(end + 1f, GameManager.MinHeight - 1f, 0f);
			Assert.True(WaitFor(() => FloorManager.CurrentFloor == Platform.Floor.Street, 5f));
			// The return to the street is a second transition, not a death. X beyond the old
			// roof's end shows the runner was put after the gap.
			Assert.Equal(2, began);
			Assert.True(X > end);
			Assert.True(GameCycle.playing);
		} finally {
			FloorTransition.OnBegin -= onBegin;
		}
	}

	[Fact]
	public void PauseResumesRestartsAndQuitsToTheMenu()
	{
		StartRun();
		Assert.True(WaitFor(() => Shown() == "HUD", 4f));
		Key(KeyCode.Escape);
		Assert.Equal("Pause", Shown());
		Assert.True(GameCycle.paused);
		float x = X;
		Wait(1f);
		// While paused the runner must not move at all over 30 frames; the exact equality is
		// deliberate.
		Assert.Equal(x, X);
		Send("Pause", "Resume");
		Assert.Equal("HUD", Shown());
		Wait(0.5f);
		Assert.True(X > x);
		Send("HUD", "Pause");
		Send("Pause", "Restart");
		Assert.Equal("CurrentMissions", Shown());
		// After Restart the runner is back at x ≈ 2 (checked to one decimal place) and the
		// distance is zeroed.
		Assert.Equal(2f, X, 1);
		Assert.Equal(0, GameManager.Distance);
		Send("CurrentMissions", "OnStartClicked");
		Assert.True(WaitFor(() => Shown() == "HUD", 4f));
		Key(KeyCode.Escape);
		Send("Pause", "QuitGame");
		Assert.True(WaitFor(() => Application.loadedLevelName == Scenes.Menu && Find("MainMenu") != null, 1f));
		// Quitting from the pause must leave timeScale at 1 for the menu.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheResultsCountUpTheRunThenPlayAgainStartsOver()
	{
		StartRun();
		Assert.True(Play(() => GameManager.Distance >= 100, 20f));
		FallOff();
		Assert.NotNull(Find("Skip"));
		// After the fall the Skip button is on show but the results buttons are not; they appear
		// only once the portal login popup is answered.
		Assert.Null(Find("Buttons"));
		Send("Results", "Skip");
		Assert.Equal(GameManager.Distance.ToString(), Label("Results", "Distance"));
		Assert.Equal(GameManager.Distance.ToString(), Label("Results", "Best"));
		Assert.Equal(GameManager.Score.ToString(), Label("Results", "TotalNotes"));
		// The first results ask once to log in to the portal.
		Assert.Equal("Warning", Label("Popup", "Title"));
		Send("No", "OnClick");
		Assert.NotNull(Find("Buttons"));
		Send("Results", "PlayAgain");
		Assert.Equal("CurrentMissions", Shown());
		// Play Again goes back to the missions screen with the score at 0, and the next start
		// gives the full 3 lives.
		Assert.Equal(0, GameManager.Score);
		Send("CurrentMissions", "OnStartClicked");
		Assert.True(GameCycle.playing);
		Assert.Equal(3, Health.Lives);
	}

	[Fact]
	public void AMissionCompletedInARunIsSavedAndRestoredOnTheNextLaunch()
	{
		Profile.BootsCollected = true; // the boots break the first cone: "Break 1 obstacle"
		StartRun();
		Assert.True(WaitFor(() => Find("MissionBar") != null && Label("MissionBar", "Completed") == "Break 1 obstacle", 12f));
		FallOff();
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Missions.xml")));
		// The next launch: a fresh engine over the same saved data.
		Engine.Reset();
		GameCycle.playing = true;
		GameCycle.paused = false;
		StartAtMenu();
		Send("MainMenu", "ShowFirstScreen");
		Assert.Equal(new[] { "Beethoven - Novice", "Beethoven - Regular", "Breaking Bad - Regular" }, new[] { 1, 2, 3 }.Select(i => Label("Mission" + i, "Title")));
		StartGameScene();
		// On the game scene of the new launch, the missions screen counts the saved mission as one
		// completed of six.
		Assert.Equal("1/6", Label("CurrentMissions", "Completed"));
	}

	[Fact]
	public void ANewBestRunIsReportedToTheLeaderboardAndAShorterOneIsNot()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured so the leaderboard lines can be read. The finally puts the
		// original writer back even if an assert fails.
		Console.SetOut(log);
		try {
			StartRun();
			Assert.True(Play(() => GameManager.Distance >= 100, 20f));
			FallOff();
			int best = GameManager.Distance;
			Assert.Equal(best, Profile.BestRun);
			Assert.Contains("[Leaderboard] Score best: ", log.ToString());
			Send("Results", "PlayAgain");
			Send("CurrentMissions", "OnStartClicked");
			// The log is emptied before the second run, so only that run's output is checked.
			log.GetStringBuilder().Clear();
			// This second run has no Play and so no jumps. It falls early, which should be shorter
			// than the best and send nothing to the leaderboard.
			FallOff();
			Assert.True(GameManager.Distance < best);
			Assert.DoesNotContain("[Leaderboard]", log.ToString());
			Assert.Equal(best, Profile.BestRun);
		} finally {
			Console.SetOut(console);
		}
	}
}
