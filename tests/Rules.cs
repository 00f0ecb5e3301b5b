// The rules the jobs rest on: weighted picks, mission slots, level steps, lives, charge and the store.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Rules : Fixture
{
	/// <summary>Builds a small scene of its own and loads it.</summary>
	static void Load(Action build)
	{
		// Registers the builder under the name "Test", then loads it, so the test runs in a scene
		// holding only what the builder made.
		Application.RegisterScene("Test", build);
		Application.LoadLevel("Test");
	}

	static Dictionary<T, int> Count<T>(Func<T> pick, int times)
	{
		// Draws `times` values and tallies each distinct one. A value never drawn has no key,
		// which is how the tests show a zero weight never comes up.
		return Enumerable.Range(0, times).Select(_ => pick()).GroupBy(v => v).ToDictionary(g => g.Key, g => g.Count());
	}

	[Fact]
	public void PlatformSelectorPicksFollowTheWeights()
	{
		// The weights total 4, so over 4000 picks Medium expects 2000 (2/4) and Largest 1000
		// (1/4). Small and Large, weighted 0, must be absent.
		var sizes = Count(new PlatformSelector.SizeWeight { smallest = 1, small = 0, medium = 2, large = 0, largest = 1 }.Pick, 4000);
		Assert.Equal(new[] { Platform.Size.Smallest, Platform.Size.Medium, Platform.Size.Largest }, sizes.Keys.OrderBy(s => s));
		Assert.InRange(sizes[Platform.Size.Medium], 1800, 2200);
		Assert.InRange(sizes[Platform.Size.Largest], 850, 1150);
		// Down is 3 of 4, about 3000 of 4000, and Up, weighted 0, never appears.
		var positions = Count(new PlatformSelector.PositionWeight { up = 0, down = 3, far = 1 }.Pick, 4000);
		Assert.False(positions.ContainsKey(Platform.Position.Up));
		Assert.InRange(positions[Platform.Position.Down], 2850, 3150);
		// No weight at all: any choice, evenly.
		Assert.Equal(5, Count(new PlatformSelector.SizeWeight().Pick, 1000).Count);
		Assert.Equal(3, Count(new PlatformSelector.PositionWeight().Pick, 300).Count);
	}

	[Fact]
	public void SpotPicksConfigsByTheLevelsWeightsAndSpawnsByItsProbability()
	{
		Spot spot = null;
		Load(() => {
			GameObject go = Scenes.New("Spot");
			spot = go.AddComponent<Spot>();
			spot.probability = 0.3f;
			// EASY weights are 2, 0 and 3, and HARD weights are all 0, across Config0 to Config2.
			int[][] weights = { new[] { 2, 0 }, new[] { 0, 0 }, new[] { 3, 0 } };
			for (int i = 0; i < 3; i++) {
				Config config = Scenes.New("Config" + i, go).AddComponent<Config>();
				config.title = "Config" + i;
				config.weights = new List<Config.Weight> { new Config.Weight { level = Level.EASY, weight = weights[i][0] }, new Config.Weight { level = Level.HARD, weight = weights[i][1] } };
			}
		});
		var easy = Count(() => spot.PickConfig(Level.EASY).title, 5000);
		Assert.False(easy.ContainsKey("Config1"));
		// Config0 expects 2/5 of 5000 = 2000. HARD, having only zero weights, falls back to all
		// three configs.
		Assert.InRange(easy["Config0"], 1800, 2200);
		Assert.Equal(3, Count(() => spot.PickConfig(Level.HARD).title, 300).Count);
		// A probability of 0.3 gives about 1500 true results in 5000.
		Assert.InRange(Count(spot.ShouldSpawn, 5000)[true], 1350, 1650);
		spot.probability = 1f;
		// At probability 1 every call spawns.
		Assert.True(Enumerable.Range(0, 1000).All(_ => spot.ShouldSpawn()));
	}

	[Fact]
	public void ASpecialBoxSpotTitledWithASpaceKeepsTheBoxesSpacing()
	{
		StartRun();
		// Far past the last box one more is placed; just past that one, none.
		float x = GameManager.Player.transform.position.x;
		// The first platform sits 500 ahead and must get one box. The second sits only 10 past it
		// and must get none.
		foreach (var (ahead, boxes) in new[] { (500f, 1), (10f, 0) }) {
			x += ahead;
			GameObject platform = Scenes.New("Platform", null, x, 0f);
			// The platform is assembled while inactive, activated as a whole, and only then told
			// it was Created.
			platform.active = false;
			PlatformPosition position = platform.AddComponent<PlatformPosition>();
			GameObject floor = Scenes.New("Street", platform);
			floor.AddComponent<PlatformInteraction>().platformPosition = position;
			Scenes.AddSpot(floor, "Special Box", 1f, 0f, Platform.InteractionObject.SpecialBox, 0f, 1.5f);
			platform.SetActiveRecursively(true);
			position.Created();
			Wait(0.5f);
			Assert.Equal(boxes, floor.GetComponentsInChildren<SpecialBoxCollected>().Length);
		}
	}

	/// <summary>Records the calls made on it.</summary>
	class Calls : MonoBehaviour
	{
		public readonly List<string> made = new List<string>();
		/// <summary>
		/// These private methods are reached only by name through InvokeHelper.
		/// </summary>
		void First() { made.Add("First"); }
		void Second() { made.Add("Second"); }
	}

	[Fact]
	public void InvokeHelperCallsEachMethodWhenItFallsDue()
	{
		Calls calls = null;
		Load(() => {
			GameObject go = Scenes.New("InvokeHelper");
			go.AddComponent<InvokeHelper>();
			calls = go.AddComponent<Calls>();
		});
		InvokeHelper.Invoke(calls, "First", 1f);
		Wait(0.5f);
		// First falls due at 1.0 s. Second is asked for at 0.5 s with 0.8 s delay, so it falls due
		// at 1.3 s.
		InvokeHelper.Invoke(calls, "Second", 0.8f);
		Wait(0.6f);
		// At 1.1 s only First has run. By 1.5 s both have, in the order they fell due.
		Assert.Equal(new[] { "First" }, calls.made);
		Wait(0.4f);
		Assert.Equal(new[] { "First", "Second" }, calls.made);
	}

	[Fact]
	public void MissionSlotsRefillInPlaceInListOrderUntilMissionsRunOut()
	{
		StartRun();
		Assert.Equal(new[] { "Beethoven1", "BreakingBad1", "Beethoven2" }, Active());
		GameManager.ObstacleBroken("Cone");
		// A broken cone completes BreakingBad1, and BreakingBad2 takes its middle slot in place.
		Assert.Equal(new[] { "Beethoven1", "BreakingBad2", "Beethoven2" }, Active());
		GameManager.AddToScore(60);
		// 60 points complete Beethoven1 and Beethoven2. Their slots take the next missions in list
		// order: Beethoven3, then BreakingBad3.
		Assert.Equal(new[] { "Beethoven3", "BreakingBad2", "BreakingBad3" }, Active());
		// Missions that took a slot count from the next run on.
		GameManager.ObstacleBroken("Cone");
		Assert.Equal(new[] { "Beethoven3", "BreakingBad2", "BreakingBad3" }, Active());
		GameCycle.ResetGame();
		GameCycle.InitGame(GameMode.Normal);
		// In the new run, 15 cones complete BreakingBad2 and BreakingBad3. No missions are left to
		// refill their slots.
		for (int i = 0; i < 15; i++) GameManager.ObstacleBroken("Cone");
		Assert.Equal(new[] { "Beethoven3" }, Active());
		GameManager.AddToScore(150);
		Assert.Empty(Active());
		// All six Beethoven and BreakingBad missions end completed.
		Assert.Equal(6, MissionManager.AllMissions.Count(m => m.Completed));
	}

	/// <summary>
	/// IDs in slot order, which the ordered assertions rely on.
	/// </summary>
	static string[] Active() { return MissionManager.ActiveMissions.Select(m => m.ID).ToArray(); }

	[Fact]
	public void LevelsStepOnePerDistanceUpdateAndCompoundTheSpeed()
	{
		StartRun();
		MovementMotor motor = GameManager.Player.GetComponent<MovementMotor>();
		// 249 stays EASY and 250 reaches MEDIUM.
		GameManager.PlayerDistance(249);
		Assert.Equal(Level.EASY, LevelManager.CurrentLevel.Mode);
		GameManager.PlayerDistance(250);
		Assert.Equal(Level.MEDIUM, LevelManager.CurrentLevel.Mode);
		GameManager.PlayerDistance(5000);
		Assert.Equal(Level.HARD, LevelManager.CurrentLevel.Mode);
		GameManager.PlayerDistance(5000);
		// Even at 200000 the level moves one step per update, so reaching EXTREME takes these
		// separate calls.
		GameManager.PlayerDistance(200000);
		Assert.Equal(Level.EXTREME, LevelManager.CurrentLevel.Mode);
		// Each step compounds the speed: 8 × 1.15 × 1.15 × 1.1 ≈ 11.638, checked to 3 decimals.
		Assert.Equal(8f * 1.15f * 1.15f * 1.1f, motor.Speed, 3);
		GameCycle.ResetGame();
		Assert.Equal(Level.EASY, LevelManager.CurrentLevel.Mode);
		// Resetting returns both the level and the base speed of 8.
		Assert.Equal(8f, motor.Speed, 3);
	}

	[Fact]
	public void HitsTakeLivesUnlessInvincibleAndTheLastEndsTheRunAfterAWait()
	{
		StartRun();
		Health health = GameManager.Player.GetComponent<Health>();
		health.OnHit();
		health.Invincible = true;
		health.OnHit();
		health.Invincible = false;
		health.ExtraLife(1);
		// The run starts with 3 lives: 3 − 1 = 2, the invincible hit costs nothing, and the extra
		// life brings it back to 3.
		Assert.Equal(3, health.Lives);
		// Four hits against three lives leave 0, not −1.
		for (int i = 0; i < 4; i++) health.OnHit();
		Assert.Equal(0, health.Lives);
		Assert.True(health.Dead);
		Assert.False(GameCycle.playing);
		// Results are not up after 2 seconds but must appear within the next 2.
		Wait(2f);
		Assert.Null(Find("Results"));
		Assert.True(WaitFor(() => Find("Results") != null, 2f));
	}

	[Fact]
	public void AFallEndsTheRunAtOnceWithLivesLeftButNotInsideABuilding()
	{
		StartRun();
		Transform player = GameManager.Player.transform;
		FloorManager.ToNext();
		Assert.True(WaitFor(() => FloorManager.CurrentFloor == Platform.Floor.Building, 5f));
		// Inside a building the fall neither ends the run nor leaves the player below MinHeight.
		player.position = new Vector3(player.position.x, -20f, 0f);
		Wait(0.1f);
		Assert.True(GameCycle.playing);
		Assert.True(player.position.y > GameManager.MinHeight);
		Assert.True(WaitFor(() => FloorManager.CurrentFloor == Platform.Floor.Street, 5f));
		player.position = new Vector3(player.position.x, -20f, 0f);
		Wait(0.1f);
		Assert.False(GameCycle.playing);
		// On the street the fall ends the run at once while all 3 lives remain.
		Assert.Equal(3, GameManager.Player.GetComponent<Health>().Lives);
		Assert.NotNull(Find("Results"));
	}

	[Theory]
	[InlineData(WayToDeath.PlatformFall)]
	[InlineData(WayToDeath.NoLives)]
	public void AnExtraChanceRevivesOnceOnARoofWithFullLivesAndBriefInvincibility(WayToDeath way)
	{
		StartRun();
		Health health = GameManager.Player.GetComponent<Health>();
		Transform player = health.transform;
		// One hit first, so the revival must restore lives to full rather than keep them.
		health.OnHit();
		health.extraChance = true;
		if (way == WayToDeath.PlatformFall) {
			player.position = new Vector3(player.position.x, -20f, 0f);
			Wait(0.1f);
		} else {
			// Two more hits empty the remaining 2 lives, leaving a ragdoll.
			health.OnHit();
			health.OnHit();
			Assert.NotNull(Find("Ragdoll(Clone)"));
		}
		Assert.True(health.Dead);
		Assert.True(GameCycle.playing);
		// While dead the run keeps playing, and revival must come within 2.5 seconds.
		Assert.True(WaitFor(() => !health.Dead, 2.5f));
		Assert.Equal(3, health.Lives);
		Assert.True(health.Invincible);
		Assert.NotNull(Find("Caleb"));
		Assert.Null(Find("Ragdoll(Clone)"));
		// Invincibility is over 1.2 s later, and the player stands above −1.
		Wait(1.2f);
		Assert.False(health.Invincible);
		Assert.True(player.position.y > -1f);
		Assert.True(GameCycle.playing);
		// Three hits now end the run, so the extra chance revives only once.
		for (int i = 0; i < 3; i++) health.OnHit();
		Assert.False(GameCycle.playing);
	}

	[Fact]
	public void ChargeDrainsWhileConsumedAndTellsWhenItEmptiesAndRefills()
	{
		Charge charge = null;
		Headphone headphone = null;
		Load(() => {
			GameObject go = Scenes.New("Player");
			charge = go.AddComponent<Charge>();
			charge.maxCharge = 20f;
			charge.initialCharge = 10f;
			// The collider starts disabled, so the test can see the Headphone switch it on and
			// off.
			go.AddComponent<BoxCollider>().enabled = false;
			headphone = go.AddComponent<Headphone>();
			headphone.charge = charge;
			headphone.enabled = false;
		});
		// With the Headphone disabled, a second passes and the charge stays at its initial 10.
		Wait(1f);
		Assert.Equal(10f, charge.CurrentCharge);
		int emptied = 0, refilled = 0;
		// Handlers are attached only now, so the counts cover just what follows.
		charge.OnWithoutCharge += () => emptied++;
		charge.OnWithCharge += () => refilled++;
		headphone.enabled = true;
		Assert.True(headphone.collider.enabled);
		Wait(4f);
		// Four seconds of use take 10 to 6, a drain of 1 per second.
		Assert.Equal(6f, charge.CurrentCharge, 1);
		charge.ConsumptionPaused = true;
		Wait(2f);
		Assert.Equal(6f, charge.CurrentCharge, 1);
		charge.ConsumptionPaused = false;
		Wait(7f);
		// Six units run out after 6 of the 7 seconds. The charge stops at 0, and the empty event
		// fires once and turns the collider off.
		Assert.Equal(0f, charge.CurrentCharge);
		Assert.Equal(1, emptied);
		Assert.False(headphone.collider.enabled);
		charge.OnCharge(50f);
		// Charging 50 is capped at maxCharge 20, and the refill event turns the collider back on.
		Assert.Equal(20f, charge.CurrentCharge);
		Assert.Equal(1, refilled);
		Assert.True(headphone.collider.enabled);
		headphone.enabled = false;
		// A disabled Headphone consumes nothing.
		Wait(2f);
		Assert.Equal(20f, charge.CurrentCharge);
	}

	[Fact]
	public void StoreSellsOnlyWhatNotesCoverAndWhatCanTakeAnotherPurchase()
	{
		Application.LoadLevel(Scenes.Menu);
		Wallet.AddCoins(2000);
		Item character = Inventory.GetItem("player2"), upgrade = Inventory.GetItem("superDash"), life = Inventory.GetItem("extraLife");
		Assert.Equal(Store.Status.BuySuccesfull, Store.BuyItem(character));
		// Player2 is already owned, so a second purchase is refused.
		Assert.Equal(Store.Status.Error, Store.BuyItem(character));
		for (int i = 0; i < 3; i++) Assert.Equal(Store.Status.BuySuccesfull, Store.BuyItem(upgrade));
		// Three superDash levels sell and a fourth is refused. With player2 the spending comes to
		// 1200, leaving 800.
		Assert.Equal(Store.Status.Error, Store.BuyItem(upgrade));
		Assert.Equal(3, ((UpgradableItem)upgrade).Level);
		Assert.Equal(800, Wallet.GetCurrentCoins());
		// 800 notes do not cover player3, so it stays unpurchased.
		Assert.Equal(Store.Status.Error, Store.BuyItem(Inventory.GetItem("player3")));
		Assert.False(((PermanentItem)Inventory.GetItem("player3")).Purchased);
		Item pack = Inventory.GetItem("pack001");
		Assert.Equal(Store.Status.Error, Store.BuyItem(pack));
		Assert.Equal(800, Wallet.GetCurrentCoins());
		// The paid flag is reset in finally so that later tests still see billing unpaid, even if
		// the assertion fails.
		InAppBilling.SetPaidForTests(true);
		try {
			Assert.Equal(Store.Status.BuySuccesfull, Store.BuyItem(pack));
		} finally {
			InAppBilling.SetPaidForTests(false);
		}
		Assert.Equal(Store.Status.BuySuccesfull, Store.BuyItem(life));
		Assert.Equal(1, ((ConsumableItem)life).Quantity);
		// After the pack and one extra life the wallet reads 1750, 950 more than before the pack.
		Assert.Equal(1750, Wallet.GetCurrentCoins());
	}
}
