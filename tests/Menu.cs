// The menu's jobs, driven as a player would: the splash, the main menu, choosing a character, the store,
// the collectables.
using System.Linq;
using UnityEngine;
using Xunit;

public class Menu : Fixture
{
	/// <summary>
	/// Finds the parent, then the named child under its transform, and returns that child's
	/// UISprite spriteName. The assertions therefore check the image a toggle or portrait actually
	/// shows.
	/// </summary>
	static string Sprite(string parent, string child) { return Find(parent).transform.Find(child).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void SplashShowsEachSplashThenTheMainMenu()
	{
		Application.LoadLevel(Scenes.Splash);
		// Half a second in, the first splash ("Studio") is up and the title is not yet. The title
		// then has 4 seconds to appear, and the menu scene another 4 to load.
		Wait(0.5f);
		Assert.NotNull(Find("Studio"));
		Assert.Null(Find("Title"));
		Assert.True(WaitFor(() => Find("Title") != null, 4f));
		Assert.True(WaitFor(() => Application.loadedLevelName == Scenes.Menu, 4f));
		// Gives the freshly loaded menu a moment before the shown screen is read.
		Wait(0.1f);
		Assert.Equal("MainMenu", Shown());
		Assert.NotNull(Find("PlayerSelection"));
	}

	[Fact]
	public void MainMenuOptionsShowTheMissionsAndToggleMusicAndSound()
	{
		StartAtMenu();
		Send("MainMenu", "ShowFirstScreen");
		Assert.Equal("Options", Shown());
		// The sequence comparison is ordered, so Mission1 to Mission3 must carry these titles in
		// this order.
		Assert.Equal(new[] { "Beethoven - Novice", "Breaking Bad - Novice", "Beethoven - Regular" }, new[] { 1, 2, 3 }.Select(i => Label("Mission" + i, "Title")));
		Assert.Equal("Music_on", Sprite("Music", "Image"));
		Send("Music", "OnClick");
		Send("Sound", "OnClick");
		Assert.Equal("Music_off", Sprite("Music", "Image"));
		Assert.Equal("Sound_off", Sprite("Sound", "Image"));
		Assert.False(MusicManager.IsOn());
		Assert.False(FXManager.IsOn());
		// Escape both returns to MainMenu and removes the Options screen. Reopening it still shows
		// both toggles off, so their state outlives the screen.
		Key(KeyCode.Escape);
		Assert.Equal("MainMenu", Shown());
		Assert.Null(Find("Options"));
		Send("MainMenu", "ShowFirstScreen");
		Assert.Equal("Music_off", Sprite("Music", "Image"));
		Assert.Equal("Sound_off", Sprite("Sound", "Image"));
		Send("Music", "OnClick");
		Assert.Equal("Music_on", Sprite("Music", "Image"));
		Assert.True(MusicManager.IsOn());
	}

	[Fact]
	public void ACharacterIsBoughtWithNotesThenChosenForTheRun()
	{
		StartAtMenu();
		// With no notes, choosing Player1 opens the "Get More Notes" popup rather than a purchase
		// confirmation. Cancel closes it.
		Send("Content", "ChangeToChooseCharacter");
		Send("ChooseCharacter", "ChoosePlayer1");
		Assert.Equal("Get More Notes", Label("Popup", "Title"));
		Send("Cancel", "OnClick");
		Assert.Null(Find("Popup"));
		// 300 notes are exactly enough. The wallet reads 0 after the purchase, so Player1 costs
		// 300.
		Wallet.AddCoins(300);
		Send("ChooseCharacter", "ChoosePlayer1");
		Assert.Equal("Confirms the purchase?", Label("Popup", "Title"));
		// Time is stopped while the confirmation popup is open.
		Assert.Equal(0f, Time.timeScale);
		Send("Confirm", "OnClick");
		Assert.True(((PermanentItem)Inventory.GetItem("player1")).Purchased);
		Assert.Equal(0, Wallet.GetCurrentCoins());
		Assert.Null(Find("Buy", 1 + 2)); // Player2's and Player3's are left
		// Once Player1 is bought, choosing it again shows its lit portrait and goes on to loading
		// instead of offering a purchase.
		Send("ChooseCharacter", "ChoosePlayer1");
		Assert.Equal("Jonathan_on", Sprite("Player1", "Portrait"));
		Assert.True(WaitFor(() => Shown() == "Loading", 1f));
		Assert.True(WaitFor(GameReady, 2f));
		Profile.FirstGame = false;
		Send("CurrentMissions", "OnStartClicked");
		// The run holds the chosen character and not Caleb.
		Assert.NotNull(Find("Jonathan"));
		Assert.Null(Find("Caleb"));
	}

	[Fact]
	public void TheStoreSellsAnUpgradeAndRefusesWhatNotesOrBillingDoNotCover()
	{
		StartAtMenu();
		// 250 notes cover one superDash level. The store then shows 50 left (250 − 50), so that
		// level cost 200.
		Wallet.AddCoins(250);
		Send("Content", "ChangeToStore");
		Assert.Equal("UPGRADES", Label("Store", "Tab"));
		ClickOn<StoreUpgradeItemInfo>(r => r.Item.name == "superDash");
		Assert.Equal("Level 0", Label("Popup", "Level"));
		Send("Store", "Buy");
		Assert.Equal(1, ((UpgradableItem)Inventory.GetItem("superDash")).Level);
		Assert.Equal("50", Label("Store", "Notes"));
		Assert.Null(Find("Popup"));
		// Reads the row's own level label, since the row must show the new level as well as the
		// inventory holding it.
		Assert.Equal("Level 1", UnityEngine.Object.FindObjectsOfType(typeof(StoreUpgradeItemInfo)).Cast<StoreUpgradeItemInfo>().First(r => r.Item.name == "superDash").level.text);
		// Not enough notes for a second level: refused, the popup closes.
		ClickOn<StoreUpgradeItemInfo>(r => r.Item.name == "superDash");
		// With 50 notes left, the second Buy changes nothing: the popup closes and the level stays
		// 1.
		Send("Store", "Buy");
		Assert.Null(Find("Popup"));
		Assert.Equal(1, ((UpgradableItem)Inventory.GetItem("superDash")).Level);
		// The notes pack, paid with money: the billing service says unpaid.
		Send("Store", "ShowFourthScreen");
		Assert.Equal("COINS", Label("Store", "Tab"));
		ClickOn<StoreCoinsItemInfo>(r => r.Item.name == "pack001");
		// The billing service reports unpaid, so the wallet keeps its 50 and the Store screen
		// stays up.
		Send("Store", "Buy");
		Assert.Equal(50, Wallet.GetCurrentCoins());
		Assert.Equal("Store", Shown());
	}

	[Fact]
	public void CollectablesListWhatTheMetresUnlockedAndAnUnlockedFactOpens()
	{
		// Stored before the menu loads, so the collectables screen reads these 200 metres at
		// start.
		PlayerPrefs.SetInt("RunningMeters", 200); // metres run in earlier launches
		StartAtMenu();
		Send("Content", "ChangeToCollectables");
		Assert.Equal("FOREVER FACTS", Label("Collectables", "Tab"));
		CollectableInfo[] facts = UnityEngine.Object.FindObjectsOfType(typeof(CollectableInfo)).Cast<CollectableInfo>().ToArray();
		// One fact shows no metre requirement and one still shows "2500m". Ordering puts the empty
		// text first, making the check independent of scene order.
		Assert.Equal(new[] { "", "2500m" }, facts.Select(f => f.meters.text).OrderBy(t => t));
		// Clicking the fact that still shows its metres opens no popup.
		ClickOn<CollectableInfo>(f => f.meters.text != "");
		Assert.Null(Find("Popup"));
		ClickOn<CollectableInfo>(f => f.meters.text == "");
		Assert.Equal("The first rooftop concert was played in the rain.", Label("Popup", "Fact"));
		Key(KeyCode.Escape);
		Assert.Null(Find("Popup"));
		// The first Escape closes only the popup. The second leaves the collectables for the main
		// menu.
		Key(KeyCode.Escape);
		Assert.Equal("MainMenu", Shown());
	}
}
