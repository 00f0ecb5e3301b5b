// The scenes the game's code names, built from its own classes with their fields set as a Unity scene would hold
// them. There is no art: widgets are bare labels and sprite names, textures come from Resources.Load placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Obj = Platform.InteractionObject;

/// <summary>
/// Builds every scene's objects from code, with each component's fields filled in as they are made.
/// Register ties the three scene names to BuildSplash, BuildMenu and BuildGame. BuildMenu and
/// BuildGame each call Shared first, so each of those two scenes gets its own inventory, missions
/// and collectables. The helper methods below return what they create, so that later fields can
/// point at objects made earlier.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These names link the scenes: the splash's nextScene is Menu, and the character screen's
	/// gameSceneName is Game.
	/// </summary>
	public const string Splash = "SplashScene", Menu = "MainMenuScene", Game = "GameScene";
	/// <summary>
	/// Kept in this order. AddSpot gives every spot config a weight of 1 for each of these levels.
	/// </summary>
	public static readonly string[] Levels = { Level.EASY, Level.MEDIUM, Level.HARD, Level.EXTREME };
	/// <summary>
	/// Index i is the price of store item "player(i+1)" and of menu character i+1. For example,
	/// character 2 shows "buy for 600" and item "player2" costs "600". Character 0 has no entry
	/// here and shows no price.
	/// </summary>
	static readonly string[] characterPrices = { "300", "600", "900" };
	/// <summary>
	/// These are looked up once, when the class is first used. Ground puts roofs on platformLayer,
	/// obstacles go on obstacleLayer, and the headphone magnet goes on magnetLayer. BuildGame turns
	/// off collisions between the magnet and obstacle layers.
	/// </summary>
	static readonly int platformLayer = LayerMask.NameToLayer("Platform"), magnetLayer = LayerMask.NameToLayer("Magnet"), obstacleLayer = LayerMask.NameToLayer("Obstacle");

	/// <summary>
	/// Must run before the first LoadLevel. The builders are keyed by the same names that LoadLevel
	/// and the scene fields here use.
	/// </summary>
	public static void Register()
	{
		Application.RegisterScene(Splash, BuildSplash);
		Application.RegisterScene(Menu, BuildMenu);
		Application.RegisterScene(Game, BuildGame);
	}

	// ---- helpers -----------------------------------------------------------------------------------------------

	/// <summary>A new object at a local point; under an inactive parent it starts inactive too (Unity 3 flags).</summary>
	public static GameObject New(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.active = parent.active;
			go.transform.parent = parent.transform;
		}
		// This is set after parenting, so x and y are relative to the parent. Without a parent
		// they are a world point. For example, New("Elevator", end, -3, 0) sits 3 units before the
		// end marker.
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static GameObject Hidden(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = New(name, parent, x, y);
		// Because New copies the parent's flag, objects created under this one later also start
		// inactive. The tutorial steps rely on this.
		go.active = false;
		return go;
	}

	/// <summary>A screen of a content manager: an object with the camera that draws it.</summary>
	static GameObject Screen(string name, GameObject content)
	{
		// Each screen is a child of its content object. The status printer treats widgets under a
		// disabled camera as hidden, so turning this camera off hides the whole screen.
		GameObject screen = New(name, content);
		Add<Camera>(screen);
		return screen;
	}

	/// <summary>
	/// Every caller keeps and sets up the object that Engine.Prefab returns, not the one New made.
	/// </summary>
	static GameObject Prefab(string name) { return Engine.Prefab(New(name)); }

	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		// The set callback runs right after AddComponent and before Add returns. Callers can
		// therefore create child objects and other components inside it, and those fields are
		// filled before the next line.
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// Each label and sprite gets its own child object, so the status printer lists it under its
	/// parent as "name=value".
	/// </summary>
	static UILabel Label(GameObject parent, string name, string text = "") { return Add<UILabel>(New(name, parent), l => l.text = text); }

	static UISprite Sprite(GameObject parent, string name, string sprite = "") { return Add<UISprite>(New(name, parent), s => s.spriteName = sprite); }

	static BoxCollider Box(GameObject go, float x, float y, float w, float h, bool trigger)
	{
		// Depth is always 4, and center and size are local. Ground's call with y -5 and height 10
		// gives a box from y -10 up to 0, so the roof's top is at 0.
		return Add<BoxCollider>(go, b => { b.center = new Vector3(x, y, 0f); b.size = new Vector3(w, h, 4f); b.isTrigger = trigger; });
	}

	static ContentStack Stack(GameObject screen, int defaultScreen, params GameObject[] screens)
	{
		// The list keeps the order passed in, so the first screen argument is element 0. The
		// stores and collectables pass their popup first.
		return Add<ContentStack>(screen, s => { s.screens = screens.ToList(); s.defaultScreen = defaultScreen; });
	}

	static List<UIMission> MissionSlots(GameObject parent, int count)
	{
		// Names count from 1, giving Mission1 to Mission3 for the count of 3 that every caller
		// uses.
		return Enumerable.Range(1, count).Select(i => {
			GameObject slot = New("Mission" + i, parent);
			return Add<UIMission>(slot, m => { m.title = Label(slot, "Title"); m.description = Label(slot, "Description"); m.icon = Sprite(slot, "Icon"); });
		}).ToList();
	}

	/// <summary>A burst of particles that removes itself once they are gone.</summary>
	static GameObject Particles(string name, float lifetime)
	{
		GameObject go = Prefab(name);
		// A single non-looping 0.2 s burst. The CFX_AutoDestructShuriken added next is what the
		// status printer counts as a burst still alive.
		Add<ParticleSystem>(go, p => { p.loop = false; p.duration = 0.2f; p.startLifetime = lifetime; });
		Add<CFX_AutoDestructShuriken>(go);
		return go;
	}

	static AnimationClip Clip(Animation animation, string name, float length)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		// The clip is registered under its own name, so animation.IsPlaying(clip.name) finds it.
		// The printer uses this to report the current clip.
		animation.AddClip(clip, name);
		return clip;
	}

	/// <summary>A colour flash over the chosen character's material, off until its effect shows it.</summary>
	static PingPongColor Flash(GameObject parent, string name, Color color)
	{
		return Add<PingPongColor>(Hidden(name, parent), p => { p.colorNameInShader = ""; p.toColor = color; p.lerpTime = 0.25f; });
	}

	/// <summary>A power-up's mesh: it goes onto the chosen character's bone and hides until its effect shows it.</summary>
	static GameObject BoneMesh(GameObject parent, string name, PlayerMesh mesh, string bone, float z)
	{
		GameObject go = New(name, parent);
		Add<MeshRenderer>(go);
		// Both boots use the same bone and are spread apart by z: -0.2 for the left and 0.2 for
		// the right.
		Add<AttachOnBone>(go, a => { a.playerMesh = mesh; a.bonePath = bone; a.offset = new Vector3(0f, 0f, z); a.deactivateOnStart = true; });
		return go;
	}

	/// <summary>A pickup's look: a mesh that spins while the camera sees it.</summary>
	static void Spinning(GameObject go)
	{
		Add<MeshRenderer>(go);
		BecameVisible visible = Add<BecameVisible>(go);
		// Spin is given the BecameVisible on the same object. The battery prefab later fetches
		// that same BecameVisible with GetComponent, so Spinning must run before that lookup.
		Add<Spin>(go, s => { s.becameVisible = visible; s.spin = new Vector3(0f, 180f, 0f); });
	}

	static UIImageToggleButton Toggle(GameObject parent, string name, GameObject target)
	{
		GameObject go = New(name, parent);
		// The message is "Toggle" plus the name, for example "ToggleSound", sent to the target.
		// The menu's target is the main menu screen and the pause screen's target is itself.
		Add<UIButtonMessage>(go, b => { b.target = target; b.functionName = "Toggle" + name; });
		// The sprite names follow the same pattern, for example "Music_on" and "Music_off".
		return Add<UIImageToggleButton>(go, t => { t.image = Sprite(go, "Image"); t.onSprite = name + "_on"; t.offSprite = name + "_off"; });
	}

	// ---- what both the menu and the game scene hold -------------------------------------------------------------

	/// <summary>The store items, each known by its object's name.</summary>
	public static void Items()
	{
		// The object names are the item ids that other code looks up. The equips buttons use
		// "extraLife", "extraChance" and "dash". The special box and bonus note scripts use
		// "superDash", "extraNotes", "invincibility" and "extension".
		GameObject inventory = New("Inventory");
		for (int i = 0; i < 3; i++) {
			// The lambda runs inside Add during this same pass of the loop, so the captured i is
			// still the current index. For i = 0 this gives "player1" at price "300".
			Add<PermanentItem>(New("player" + (i + 1), inventory), p => { p.type = Item.Category.Character; p.price = characterPrices[i]; });
		}
		Add<ConsumableItem>(New("extraLife", inventory), c => { c.type = Item.Category.Consumable; c.price = "50"; });
		Add<ConsumableItem>(New("extraChance", inventory), c => { c.type = Item.Category.Consumable; c.price = "75"; });
		Add<DashItem>(New("dash", inventory), c => { c.type = Item.Category.Consumable; c.price = "100"; c.distance = 40f; });
		foreach (string id in new[] { "superDash", "extraNotes", "invincibility", "extension" }) {
			// All four share price 200 and maxLevel 3. The matching reward arrays in ObjectPrefabs
			// hold four values each.
			Add<UpgradableItem>(New(id, inventory), u => { u.type = Item.Category.Upgradable; u.price = "200"; u.maxLevel = 3; });
		}
		GameObject pack = New("pack001", inventory);
		// A coin pack priced in real money. The child "Handler" holds the 1000 coins it gives.
		Add<Item>(pack, p => { p.type = Item.Category.Coins; p.price = "0.99$"; });
		Add<InAppItem>(New("Handler", pack), h => h.coins = 1000);
	}

	/// <summary>Two mission groups, three ranks each, offered alternately.</summary>
	public static void Missions()
	{
		GameObject go = New("MissionManager");
		// maxActiveMissions is 3, matching the three mission slots built on each screen that shows
		// missions.
		MissionManager manager = Add<MissionManager>(go, m => { m.missions = new List<string>(); m.maxActiveMissions = 3; });
		GameObject notes = New("Beethoven", go), breaking = New("BreakingBad", go);
		Add<MissionGroup>(notes, g => { g.title = "Beethoven"; g.icon = "mission_notes"; });
		Add<MissionGroup>(breaking, g => { g.title = "Breaking Bad"; g.icon = "mission_obstacles"; });
		int[] noteCounts = { 10, 50, 150 }, obstacleCounts = { 1, 5, 15 };
		for (int i = 0; i < 3; i++) {
			Add<Beethoven>(New("Beethoven" + (i + 1), notes), m => {
				// A component's name is its object's name, so id becomes "Beethoven1" to
				// "Beethoven3". These are the same strings added to manager.missions below. Ranks
				// run from 1 to 3.
				m.id = m.name; m.level = (Mission.Rank)(i + 1); m.numberOfNotes = noteCounts[i];
				m.description = "Collect " + noteCounts[i] + " notes in a run";
			});
			Add<BreakingBad>(New("BreakingBad" + (i + 1), breaking), m => {
				m.id = m.name; m.level = (Mission.Rank)(i + 1); m.obstaclesBroken = obstacleCounts[i];
				// Rank 1 asks for a single obstacle, so it uses the singular word.
				m.description = "Break " + obstacleCounts[i] + (i == 0 ? " obstacle" : " obstacles");
			});
			// Adding both ids in each pass orders the list as Beethoven1, BreakingBad1,
			// Beethoven2, BreakingBad2, Beethoven3, BreakingBad3, alternating the two groups and
			// rising in rank.
			manager.missions.Add("Beethoven" + (i + 1));
			manager.missions.Add("BreakingBad" + (i + 1));
		}
	}

	/// <summary>The collectables, unlocked by the metres run over all runs.</summary>
	public static void Collectables()
	{
		GameObject go = New("CollectableManager");
		// noticeDistance is 100, a number of metres, like the meters thresholds below.
		Add<CollectableManager>(go, c => c.noticeDistance = 100);
		// The thresholds rise from 150 to 2500 across the five collectables. The ids are strings
		// "1" to "5", in the same order.
		Add<FactCollectable>(New("fact1", go), c => { c.id = "1"; c.type = Collectable.Category.Fact; c.icon = "fact"; c.meters = 150; c.fact = "The first rooftop concert was played in the rain."; });
		Add<Collectable>(New("picture1", go), c => { c.id = "2"; c.type = Collectable.Category.Picture; c.icon = "picture"; c.meters = 400; });
		Add<Collectable>(New("soundtrack1", go), c => { c.id = "3"; c.type = Collectable.Category.Soundtrack; c.icon = "soundtrack"; c.meters = 800; });
		Add<Collectable>(New("wallpaper1", go), c => { c.id = "4"; c.type = Collectable.Category.Wallpaper; c.icon = "wallpaper"; c.meters = 1500; });
		Add<FactCollectable>(New("fact2", go), c => { c.id = "5"; c.type = Collectable.Category.Fact; c.icon = "fact"; c.meters = 2500; c.fact = "A drummer once ran the whole city without falling."; });
	}

	static void Shared()
	{
		// Each scene gets its own Inventory, MissionManager and CollectableManager objects. The
		// only object passed between scenes is PlayerSelection.
		Items();
		Missions();
		Collectables();
	}

	static UIStoreManager.StoreItemFactory StoreRows(GameObject tab, GameObject row)
	{
		GameObject grid = New("Grid", tab);
		// Odd and even rows use the same prefab. The draggable panel and the grid sit on one
		// "Grid" object under the tab, and new rows are parented there.
		return new UIStoreManager.StoreItemFactory { oddPrefab = row, evenPrefab = row, parent = grid.transform, panel = Add<UIDraggablePanel>(grid), grid = Add<UIGrid>(grid) };
	}

	/// <summary>The store screen: a tab per category (its rows made from the row prefabs) and the purchase popup.</summary>
	static GameObject StoreScreen(GameObject content, bool fromMenu)
	{
		GameObject store = Screen("Store", content);
		// Only a label of the button captions is made. Its text is what the status printer shows
		// for the buttons.
		Label(store, "Buttons", "UPGRADES  CONSUMABLES  COINS");
		GameObject popup = New("Popup", store), upgrades = New("Upgrades", store), consumables = New("Consumables", store), coins = New("Coins", store);
		StorePopUpInfo info = Add<StorePopUpInfo>(popup, p => { p.title = Label(popup, "Title"); p.price = Label(popup, "Price"); p.level = Label(popup, "Level"); });
		Label(popup, "Buttons", "BUY  BACK");
		// Each call makes its own row prefabs, so the menu's store and the game's store do not
		// share them.
		GameObject upgradeRow = Prefab("UpgradeRow"), consumableRow = Prefab("ConsumableRow"), coinsRow = Prefab("CoinsRow");
		// Every row shows the "note" sprite as its currency, matching the "Notes" balance label
		// below.
		Add<StoreUpgradeItemInfo>(upgradeRow, r => { r.title = Label(upgradeRow, "Title"); r.price = Label(upgradeRow, "Price"); r.level = Label(upgradeRow, "Level"); r.currency = Sprite(upgradeRow, "Currency", "note").gameObject; });
		Add<StoreConsumableItemInfo>(consumableRow, r => { r.title = Label(consumableRow, "Title"); r.price = Label(consumableRow, "Price"); r.quantity = Label(consumableRow, "Quantity"); r.currency = Sprite(consumableRow, "Currency", "note").gameObject; });
		Add<StoreCoinsItemInfo>(coinsRow, r => { r.title = Label(coinsRow, "Title"); r.price = Label(coinsRow, "Price"); r.currency = Sprite(coinsRow, "Currency", "note").gameObject; });
		// The popup comes first and 1 is passed as the default, the Upgrades tab's position in
		// this list.
		Stack(store, 1, popup, upgrades, consumables, coins);
		Add<UIStoreManager>(store, s => {
			// The menu passes true and the game scene passes false.
			s.fromMenu = fromMenu;
			s.tabLabel = Label(store, "Tab");
			s.coinsLabel = Label(store, "Notes");
			s.checkbox = Add<UICheckbox>(New("Checkbox", store));
			s.popUp = info;
			s.upgradableItemFactory = StoreRows(upgrades, upgradeRow);
			s.consumableItemFactory = StoreRows(consumables, consumableRow);
			s.coinsItemFactory = StoreRows(coins, coinsRow);
		});
		return store;
	}

	static UICollectableManager.ItemFactory CollectableRows(GameObject tab, GameObject row)
	{
		GameObject grid = New("Grid", tab);
		return new UICollectableManager.ItemFactory { acquiredPrefab = row, availablePrefab = row, parent = grid.transform, panel = Add<UIDraggablePanel>(grid), grid = Add<UIGrid>(grid) };
	}

	/// <summary>The collectables screen: a tab per category and the popup of a fact.</summary>
	static GameObject CollectablesScreen(GameObject content)
	{
		GameObject screen = Screen("Collectables", content);
		Label(screen, "Buttons", "FACTS  PICTURES  SOUNDTRACKS  WALLPAPERS");
		GameObject popup = New("Popup", screen);
		GameObject[] tabs = { New("Facts", screen), New("Pictures", screen), New("SoundTracks", screen), New("Wallpapers", screen) };
		GameObject row = Prefab("CollectableRow");
		Add<CollectableInfo>(row, r => { r.icon = Sprite(row, "Icon"); r.meters = Label(row, "Meters"); });
		// The popup leads and is followed by the four tabs, in the same order as the factories
		// below. 1 is passed as the default, the Facts tab's position.
		Stack(screen, 1, new[] { popup }.Concat(tabs).ToArray());
		Add<UICollectableManager>(screen, c => {
			c.popUp = Add<CollectablePopUpInfo>(popup, p => p.text = Label(popup, "Fact"));
			c.tabLabel = Label(screen, "Tab");
			c.checkbox = Add<UICheckbox>(New("Checkbox", screen));
			// One row prefab is shared by all four tabs.
			c.factFactory = CollectableRows(tabs[0], row);
			c.pictureFactory = CollectableRows(tabs[1], row);
			c.soundtrackFactory = CollectableRows(tabs[2], row);
			c.wallpaperFactory = CollectableRows(tabs[3], row);
		});
		return screen;
	}

	// ---- the splash scene --------------------------------------------------------------------------------------

	public static void BuildSplash()
	{
		// Kept across loads: the menu sets the character, the game scene reads it.
		Add<PlayerSelection>(New("PlayerSelection"));
		// Both start inactive. SplashManager gets them in this order, with 1.5 s each and the menu
		// as the next scene.
		GameObject[] splashes = { Hidden("Studio"), Hidden("Title") };
		Add<UILabel>(splashes[0], l => l.text = "A rooftop runner studio");
		Add<UILabel>(splashes[1], l => l.text = "Rooftop Runner");
		// Each splash fades in when shown and out on the FadeOut message.
		foreach (GameObject splash in splashes) Add<ChangeImageAnimation>(splash);
		// The splash time is per screen, so two splashes take 3 s in total.
		Add<SplashManager>(New("Splash"), s => { s.individualSplashTime = 1.5f; s.splashScreens = splashes; s.nextScene = Menu; });
	}

	// ---- the main menu -----------------------------------------------------------------------------------------

	public static void BuildMenu()
	{
		// Shared runs before the screens are built.
		Shared();
		GameObject content = New("Content");
		MenuContentManager manager = Add<MenuContentManager>(content);
		// A background controller on its own child of Content, set apart from the screens.
		manager.background = Add<ContentController>(New("Background", content));

		GameObject main = manager.mainMenu = Screen("MainMenu", content);
		Label(main, "Buttons", "PLAY  STORE  COLLECTABLES  OPTIONS  CREDITS");
		GameObject options = New("Options", main), credits = New("Credits", main);
		Label(credits, "Text", "Made with a Unity stand-in");
		// Options and Credits are the only sub-screens of the main menu. The default passed is -1,
		// which lies outside this two-entry list.
		Stack(main, -1, options, credits);
		// The three option slots are Mission1 to Mission3. Both toggles send their messages to the
		// main menu screen, where this manager sits.
		Add<UIMainMenuManager>(main, m => { m.missions = MissionSlots(options, 3); m.fxButton = Toggle(options, "Sound", main); m.musicButton = Toggle(options, "Music", main); });

		GameObject choose = manager.chooseCharacter = Screen("ChooseCharacter", content);
		Color[] backgrounds = { new Color(0.9f, 0.3f, 0.2f, 1f), new Color(0.2f, 0.5f, 0.9f, 1f), new Color(0.3f, 0.8f, 0.3f, 1f), new Color(0.8f, 0.6f, 0.1f, 1f) };
		Add<UIChooseCharacterManager>(choose, c => {
			c.manager = manager;
			c.gameSceneName = Game;
			c.selectedColor = Color.white;
			c.unselectedColor = Color.gray;
			c.notPurchasedTextColor = new Color(0.3f, 0.3f, 0.3f, 1f);
			c.players = Enumerable.Range(0, 4).Select(i => {
				// The enum value's text names the slot's sprites and label. BuildGame names the
				// character bodies the same way.
				string name = ((CharacterName)i).ToString();
				GameObject slot = New("Player" + i, choose), checkbox = New("Checkbox" + i, slot);
				// Only checkbox 0 starts checked. Each checkbox sends "ChoosePlayer" plus its
				// index, for example "ChoosePlayer2", to the choose screen.
				Add<UICheckbox>(checkbox, b => { b.isChecked = i == 0; b.eventReceiver = choose; b.functionName = "ChoosePlayer" + i; });
				return new UIChooseCharacterManager.Player {
					playerSprite = Sprite(slot, "Portrait", name + "_off"),
					playerBackground = Add<UISprite>(New("Background", slot), s => s.color = backgrounds[i]),
					playerCheckmark = Add<UISprite>(New("Checkmark", checkbox), s => { s.spriteName = "check"; s.enabled = i == 0; }),
					playerName = Label(slot, "Name", name),
					buySprites = Label(slot, "Buy", i == 0 ? "" : "buy for " + characterPrices[i - 1]).gameObject,
					selectedSpriteName = name + "_on",
					unselectedSpriteName = name + "_off",
				};
			}).ToArray();
		});

		// true marks the store as opened from the menu.
		manager.store = StoreScreen(content, true);
		manager.collectables = CollectablesScreen(content);
		// A plain screen with only a text label.
		manager.loading = Screen("Loading", content);
		Label(manager.loading, "Text", "Loading...");

		// The GC portal; its server's address is the setting GC_Server (PlayerPrefs) or GC_SERVER (environment).
		Add<GCManager>(New("GCManager"));
	}

	// ---- the game scene: the world -----------------------------------------------------------------------------

	static Level NewLevel(GameObject parent, string mode, float distance, float speed, float boxes, float batteries, float elevators)
	{
		return Add<Level>(New(mode, parent), l => {
			l.mode = mode; l.distance = distance; l.speedIncrease = speed;
			// The interval runs from the value to double it. For example, EASY's boxes value of 60
			// gives 60 to 120.
			l.specialBoxInterval = new Range(boxes, boxes * 2f);
			l.batteryInterval = new Range(batteries, batteries * 2f);
			l.elevatorInterval = elevators;
		});
	}

	/// <summary>A spawn spot that draws one kind of object at the given x, y pairs (its own single config).</summary>
	public static void AddSpot(GameObject floor, string title, float probability, float x, Obj type, params float[] xy)
	{
		// Spot, Config and Draw share one object, so each finds the others however its object is woken.
		GameObject spot = New(title, floor, x, 0f);
		Add<Spot>(spot, s => { s.title = title; s.probability = probability; });
		Add<Config>(spot, c => { c.title = title; c.weights = Levels.Select(l => new Config.Weight { level = l, weight = 1 }).ToList(); });
		Add<Draw>(spot, d => d.objectsType = type);
		// Reads x, y pairs. The loop condition drops a trailing odd value. Ten values give
		// Position0 to Position4, each relative to the spot, which itself sits at x along the
		// floor.
		for (int i = 0; i + 1 < xy.Length; i += 2) New("Position" + i / 2, spot, xy[i], xy[i + 1]);
	}

	static PlatformInteraction Floor(GameObject platform, PlatformPosition position, Platform.Floor floor)
	{
		// The object is named after the enum value, such as "Street" or "Building".
		GameObject go = New(floor.ToString(), platform);
		// The interaction is woken before the floor script, which may switch the floor off at once.
		PlatformInteraction interaction = Add<PlatformInteraction>(go, p => p.platformPosition = position);
		Add<PlatformFloor>(go, f => { f.parent = platform; f.floor = floor; });
		return interaction;
	}

	static GameObject Ground(GameObject go, float x, float width)
	{
		go.tag = "Platform";
		go.layer = platformLayer;
		// The box spans x to x + width with its top at y 0. For example, an extension of width 8
		// covers 0 to 8 past the platform's end.
		Box(go, x + width / 2f, -5f, width, 10f, false);
		return go;
	}

	static PlatformPosition Board(GameObject platform, float width)
	{
		GameObject board = New("Board", platform);
		// The component sits on the platform itself. Its begin and end markers are on a child
		// "Board", at 0 and at width. The status printer measures edges and gaps from these.
		return Add<PlatformPosition>(platform, p => { p.position = Platform.Position.Far; p.begin = New("P0", board).transform; p.end = New("P1", board, width, 0f).transform; });
	}

	static GameObject Elevator(GameObject go, ExtensionActivator activator)
	{
		// A 2 by 4 trigger centred 2 up, so it stands from y 0 to 4.
		Box(go, 0f, 2f, 2f, 4f, true);
		// The activator may be null, as it is for the standalone elevator prefab in ObjectPrefabs.
		Add<TransitionOnTrigger>(go, t => { t.targetTag = "Player"; t.activator = activator; });
		return go;
	}

	/// <summary>A rooftop: ground, board markers, street and building floors with their spots, and the end piece
	/// that shows an elevator or a platform extension.</summary>
	static GameObject PlatformPrefab(float width)
	{
		// The name carries the width, for example "Platform26".
		GameObject platform = Ground(Prefab("Platform" + width), 0f, width);
		PlatformPosition position = Board(platform, width);
		PlatformInteraction street = Floor(platform, position, Platform.Floor.Street);
		// Five notes start 2 units in and rise from y 1 to 2 then fall back.
		AddSpot(street.gameObject, "Notes", 1f, 2f, Obj.MusicNote, 0f, 1f, 1.5f, 1.5f, 3f, 2f, 4.5f, 1.5f, 6f, 1f);
		// Widths of 12 and 18 get a cone, and 26 and above get a paper box. For width 26 the
		// obstacle is at 16.9, the box at 10.4 and the battery at 22.1.
		AddSpot(street.gameObject, "Obstacle", 0.7f, width * 0.65f, width > 20f ? Obj.PaperBox : Obj.Cone, 0f, 0f);
		AddSpot(street.gameObject, "SpecialBox", 0.6f, width * 0.4f, Obj.SpecialBox, 0f, 1.5f);
		AddSpot(street.gameObject, "Battery", 0.6f, width * 0.85f, Obj.Battery, 0f, 1f);
		PlatformInteraction building = Floor(platform, position, Platform.Floor.Building);
		AddSpot(building.gameObject, "Notes", 1f, 2f, Obj.BonusNote, 0f, 1f, 3f, 1f, 6f, 1f);
		GameObject billboard = New("Billboard", platform, width / 2f, 6f);
		// The billboard gets two separate materials, both using the Diffuse shader.
		Add<MeshRenderer>(billboard, r => r.materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) });
		Add<SetOutdoorTexture>(billboard);
		// This marker sits at the far edge of the roof, the same x as the board's end marker.
		GameObject end = New("End", platform, width, 0f);
		Add<ExtensionActivator>(end, a => {
			a.platformPosition = position;
			// The extension roof starts hidden and continues 8 units past the edge.
			a.extension = Ground(Hidden("Extension", end), 0f, 8f);
			Add<PlatformPlaque>(a.extension);
			// The elevator starts hidden, 3 units before the edge, and is linked back to this
			// activator.
			a.elevator = Elevator(Hidden("Elevator", end, -3f, 0f), a);
		});
		return platform;
	}

	static GameObject Obstacle(Obj type, float width, float height)
	{
		GameObject go = Prefab(type.ToString());
		go.layer = obstacleLayer;
		// The box is centred at half its height, so the obstacle stands on the roof's top from y 0
		// up to its height.
		Box(go, 0f, height / 2f, width, height, true);
		Breakable(go);
		return go;
	}

	/// <summary>What the runner hits or evades, and the boots break into particles.</summary>
	static void Breakable(GameObject go)
	{
		// Only the boots' object, tagged "Boots" in BuildGame, breaks an obstacle.
		Add<ObstacleCollision>(go, o => o.targetTag = "Boots");
		Add<ObstacleEvade>(go);
		Add<ObstacleFX>(go, f => f.brokenParticles = Particles("BrokenParticles", 1f));
	}

	static GameObject Pickup(Obj type, float size)
	{
		GameObject go = Prefab(type.ToString());
		// A square trigger centred on the object, so a pickup placed at y 1 spans half its size
		// above and below.
		Box(go, 0f, 0f, size, size, true);
		Add<DestroyObjectOnTrigger>(go, d => d.targetTag = "Player");
		Spinning(go);
		return go;
	}

	/// <summary>A battery item: falls from above and turns into a trigger where it lands.</summary>
	static GameObject PowerUpPickup(Obj type, PowerUpCollected.PowerUpName name)
	{
		GameObject go = Prefab(type.ToString());
		// The rigidbody makes this item fall. The status printer skips colliders with a rigidbody
		// and lists PowerUpCollected objects on their own instead.
		Add<Rigidbody>(go);
		Add<CapsuleCollider>(go, c => { c.radius = 0.5f; c.height = 1f; });
		// The item changes once it meets an object tagged "Platform", which is the tag Ground
		// sets.
		Add<ChangeToTriggerOnCollider>(go, c => { c.targetTag = "Platform"; c.sphereRadius = 1f; });
		Add<PowerUpCollected>(go, p => { p.powerUp = name; p.targetTag = "Player"; });
		Add<DestroyObjectOnTrigger>(go, d => d.targetTag = "Player");
		Spinning(go);
		return go;
	}

	static List<PlatformObjectManager.ObjectPrefab> ObjectPrefabs()
	{
		// Keyed by type, so each object type has exactly one prefab.
		var prefabs = new Dictionary<Obj, GameObject>();
		Obj[] obstacles = { Obj.Cone, Obj.Easel, Obj.PaperBox, Obj.Exhauster, Obj.LargeSkylight, Obj.SmallSkylight, Obj.LargeRooftop, Obj.SmallRooftop };
		// Widths alternate 1 and 2 by index. Heights use integer division: 1 for the first four
		// types and 1.5 for the last four. For example, LargeSkylight at i = 4 is 1 wide and 1.5
		// high.
		for (int i = 0; i < obstacles.Length; i++) prefabs[obstacles[i]] = Obstacle(obstacles[i], 1f + i % 2, 1f + i / 4 * 0.5f);
		GameObject note = prefabs[Obj.MusicNote] = Pickup(Obj.MusicNote, 0.8f);
		Add<ScoreOnTrigger>(note, s => { s.targetTag = "Player"; s.score = 1; });
		GameObject bonus = prefabs[Obj.BonusNote] = Pickup(Obj.BonusNote, 0.8f);
		Add<ExtraNotesOnTrigger>(bonus, s => { s.targetTag = "Player"; s.itemId = "extraNotes"; s.scores = new[] { 5, 7, 10, 15 }; });
		// Notes are drawn toward objects tagged "Headphone", which is the tag of the runner's
		// magnet child.
		foreach (GameObject go in new[] { note, bonus }) Add<Magnetic>(go, m => { m.targetTag = "Headphone"; m.acceleration = 60f; });
		GameObject box = prefabs[Obj.SpecialBox] = Pickup(Obj.SpecialBox, 1f);
		Add<SpecialBoxCollected>(box, s => { s.targetTag = "Player"; s.fx = Particles("BoxParticles", 1f); s.fxOffset = new Vector3(0f, 1f, -1f); });
		// One special box carries all three upgrade rewards. Each reads its own itemId from the
		// Inventory, and each array holds four values.
		Add<InvincibilityOnTrigger>(box, s => { s.targetTag = "Player"; s.itemId = "invincibility"; s.invincibilityTimes = new[] { 3f, 4f, 5f, 6f }; });
		Add<PlatformExtensionBox>(box, s => { s.targetTag = "Player"; s.itemId = "extension"; s.amounts = new[] { 2, 3, 4, 5 }; });
		Add<DashOnTrigger>(box, s => { s.targetTag = "Player"; s.itemId = "superDash"; s.distances = new[] { 30f, 40f, 50f, 60f }; });
		GameObject battery = prefabs[Obj.Battery] = Pickup(Obj.Battery, 0.8f);
		Add<Battery>(battery, b => { b.targetTag = "Player"; b.amount = 5f; });
		Add<BatteryFX>(battery, f => f.collectedParticles = Particles("BatteryParticles", 1f));
		// A spark shows when the battery comes into view.
		Add<ParticleSystem>(battery, p => { p.playOnAwake = false; p.startLifetime = 0.5f; });
		// This finds the BecameVisible that Pickup added through Spinning. Moving this line above
		// the Pickup call would leave the field null.
		Add<PlayParticlesOnVisible>(battery, p => { p.becameVisible = battery.GetComponent<BecameVisible>(); p.delay = 0.2f; });
		// The elevator prefab has no activator, unlike the end piece's elevator.
		prefabs[Obj.Elevator] = Elevator(Prefab("Elevator"), null);
		prefabs[Obj.Headphone] = PowerUpPickup(Obj.Headphone, PowerUpCollected.PowerUpName.Headphone);
		prefabs[Obj.Boots] = PowerUpPickup(Obj.Boots, PowerUpCollected.PowerUpName.Boots);
		// The dictionary is turned into the type and prefab pairs the manager takes.
		return prefabs.Select(p => new PlatformObjectManager.ObjectPrefab { type = p.Key, prefab = p.Value }).ToList();
	}

	static PlatformSelector.PositionWeight Weight(int up, int down, int far)
	{
		return new PlatformSelector.PositionWeight { up = up, down = down, far = far };
	}

	static PlatformSelector Selector(GameObject go, string level, int largest, int large, int medium, int small, int smallest)
	{
		return Add<PlatformSelector>(go, s => {
			s.level = level;
			// The size weights run from largest to smallest. The up, down and far weights are the
			// same for every level.
			s.weights = new PlatformSelector.Weights {
				size = new PlatformSelector.SizeWeight { largest = largest, large = large, medium = medium, small = small, smallest = smallest },
				up = Weight(1, 2, 2), down = Weight(2, 1, 2), far = Weight(1, 1, 2),
			};
		});
	}

	/// <summary>The first rooftop, long enough for the tutorial's steps, which start hidden.</summary>
	static GameObject BuildInitialPlatform(MoveController moveController, UITutorialManager hud)
	{
		// The longest roof. The tutorial steps run from x 6 to 60 and the regular spots from 64 to
		// 84.
		const float width = 90f;
		GameObject platform = Ground(New("InitialPlatform"), 0f, width);
		PlatformPosition position = Board(platform, width);
		// This interaction is added directly, not through Floor, so this roof has no
		// PlatformFloor.
		PlatformInteraction street = Add<PlatformInteraction>(New("Street", platform), p => p.platformPosition = position);
		// Past the tutorial's steps, since this floor is filled in both modes.
		AddSpot(street.gameObject, "Notes", 1f, 64f, Obj.MusicNote, 0f, 1f, 2f, 1f, 4f, 1f, 6f, 1f, 8f, 1f);
		AddSpot(street.gameObject, "Obstacle", 1f, 78f, Obj.Cone, 0f, 0f);
		AddSpot(street.gameObject, "SpecialBox", 1f, 84f, Obj.SpecialBox, 0f, 1.5f);
		// Hidden, so every step and cone made under it starts inactive.
		GameObject tutorial = Hidden("Tutorial", platform);
		PlatformInteraction tutorialInteraction = Add<PlatformInteraction>(tutorial, p => p.platformPosition = position);
		Action<GameObject, TutorialStep, string, bool> step = (go, s, text, freeze) => {
			// Each step gets a trigger 1 wide and 10 high, from the roof up to y 10, so the runner
			// passes through it at any jump height.
			Box(go, 0f, 5f, 1f, 10f, true);
			s.tutorialHud = hud; s.text = text; s.freeze = freeze;
		};
		GameObject welcome = New("Welcome", tutorial, 6f, 0f);
		step(welcome, Add<TutorialIntervalStep>(welcome, s => s.interval = 0.8f), "Run across the rooftops and collect the notes.", false);
		GameObject jump = New("Jump", tutorial, 14f, 0f);
		step(jump, Add<TutorialJumpStep>(jump, s => s.moveController = moveController), "Press jump to leap over the cone.", true);
		GameObject high = New("HighJump", tutorial, 30f, 0f);
		step(high, Add<TutorialJumpStep>(high, s => s.moveController = moveController), "Hold jump longer to jump higher.", true);
		GameObject free = New("FreeJumps", tutorial, 46f, 0f);
		Box(free, 0f, 5f, 1f, 10f, true);
		Add<TutorialFreeJumps>(free, f => f.moveController = moveController);
		GameObject last = New("Ready", tutorial, 60f, 0f);
		// Marked as the last step. Its 2 s interval is longer than the welcome's 0.8 s.
		step(last, Add<TutorialIntervalStep>(last, s => { s.interval = 2f; s.isTheLast = true; }), "You are ready. Run!", false);
		foreach (float x in new[] { 20f, 36f }) {
			GameObject cone = New("Cone", tutorial, x, 0f);
			// The second cone is taller: it is 1.8 high, centred at 0.9, compared with 1 high
			// centred at 0.5.
			Box(cone, 0f, x > 30f ? 0.9f : 0.5f, 1f, x > 30f ? 1.8f : 1f, true);
			Breakable(cone);
		}
		// The street's spots make the regular interactions, and the tutorial object is the other
		// interaction.
		Add<InitialPlatform>(platform, p => { p.normalInteractions = new[] { street }; p.tutorialInteraction = tutorialInteraction; });
		return platform;
	}

	// ---- the game scene -----------------------------------------------------------------------------------------

	public static void BuildGame()
	{
		// Shared comes first, as in the menu.
		Shared();
		Add<GameCycle>(New("GameCycle"));
		Add<InvokeHelper>(New("InvokeHelper"));
		Add<LeaderboardManager>(New("LeaderboardManager"));
		GameObject levels = New("LevelManager");
		// Level distances are 250, 600, 1200 and 100000. The last one is far beyond any of the
		// collectable thresholds.
		Add<LevelManager>(levels, l => l.levels = new List<Level> {
			NewLevel(levels, Level.EASY, 250f, 1f, 60f, 80f, 150f),
			NewLevel(levels, Level.MEDIUM, 600f, 1.15f, 80f, 100f, 200f),
			NewLevel(levels, Level.HARD, 1200f, 1.15f, 100f, 120f, 250f),
			NewLevel(levels, Level.EXTREME, 100000f, 1.1f, 120f, 150f, 300f),
		});

		// The runner: a body and capsule, the motor with its two jumps, health, distance, charge and power-ups.
		GameObject player = New("Player", null, 2f, 0f);
		// The "Player" tag is the targetTag of the pickups, the elevator trigger and the
		// tutorial-free reward scripts.
		player.tag = "Player";
		Add<Rigidbody>(player);
		Add<CapsuleCollider>(player, c => { c.center = new Vector3(0f, 1f, 0f); c.height = 2f; c.radius = 0.5f; });
		MovementMotor motor = Add<MovementMotor>(player, m => { m.speed = 8f; m.smooth = new Range(4f, 10f); });
		Add<FreeMovementMotor>(player, f => f.motor = motor);
		Health health = Add<Health>(player, h => { h.initialLives = 3; h.lives = 3; });
		// Both jumps start disabled. The jumps list keeps them in order: the held jump first, then
		// the fixed double jump.
		AdvancedJumpMovementMotor firstJump = Add<AdvancedJumpMovementMotor>(player, j => {
			j.motor = motor; j.minHeight = 1.2f; j.maxHeight = 3.5f; j.minInputTime = 0.05f; j.maxInputTime = 0.3f; j.enabled = false;
		});
		BasicJumpMovementMotor secondJump = Add<BasicJumpMovementMotor>(player, j => { j.motor = motor; j.height = 3f; j.enabled = false; });
		MoveController move = Add<MoveController>(player, c => { c.motor = motor; c.basicJump = secondJump; c.health = health; c.jumps = new List<JumpMovementMotor> { firstJump, secondJump }; });
		// Placed at the same point as the runner, so the distance starts at 0.
		Transform start = New("Start", null, 2f, 0f).transform;
		Add<DistanceMonitor>(player, d => d.initialPosition = start);
		// The run starts with the charge half full: 10 of 20.
		Charge charge = Add<Charge>(player, c => { c.maxCharge = 20f; c.initialCharge = 10f; });

		GameObject camera = New("Main Camera");
		camera.tag = "MainCamera";
		Camera view = Add<Camera>(camera);
		GameplayCamera gameplay = Add<GameplayCamera>(camera, g => g.offset = new Vector3(4f, 3f, 12f));
		// A factory, not a single component. Each call adds another disabled CameraZoom, so
		// PowerUpsGiver's two configs get separate zooms.
		Func<CameraZoom> zoom = () => Add<CameraZoom>(camera, z => { z.cameraUsed = view; z.offset = new Vector3(0f, 0.5f, -4f); z.timeScale = 0.3f; z.enabled = false; });

		// Every power-up here starts disabled, and invincibility's time starts at 0.
		Invincibility invincibility = Add<Invincibility>(player, p => { p.powerUpName = PowerUpName.Invincibility; p.health = health; p.time = 0f; p.enabled = false; });
		Dash dash = Add<Dash>(player, d => {
			d.powerUpName = PowerUpName.Dash; d.playerCamera = gameplay; d.invincibility = invincibility; d.charge = charge;
			d.invincibilityTime = 1f; d.downDirection = new Vector3(0f, -1f, 0f); d.speed = 20f; d.safetyDistance = 3f; d.enabled = false;
		});
		PlatformExtension extension = Add<PlatformExtension>(player, p => { p.powerUpName = PowerUpName.PlatformExtension; p.playerTransform = player.transform; p.enabled = false; });
		GameObject magnet = New("Headphone", player);
		magnet.tag = "Headphone";
		// The magnet pulls notes; obstacles only meet the runner and the boots.
		magnet.layer = magnetLayer;
		Physics.IgnoreLayerCollision(magnetLayer, obstacleLayer);
		// The magnet's trigger, 10 by 6 and centred 1 up, starts disabled.
		Box(magnet, 0f, 1f, 10f, 6f, true).enabled = false;
		Headphone headphone = Add<Headphone>(magnet, p => { p.powerUpName = PowerUpName.Headphone; p.charge = charge; p.enabled = false; });
		GameObject breaker = New("Boots", player);
		breaker.tag = "Boots";
		// The boots' trigger is centred 1 ahead, spanning x 0.25 to 1.75 from the runner. Its
		// collider starts disabled.
		Box(breaker, 1f, 1f, 1.5f, 2f, true).enabled = false;
		Boots boots = Add<Boots>(breaker, p => { p.powerUpName = PowerUpName.Boots; p.charge = charge; p.moveController = move; p.enabled = false; });
		Add<PowerUpsController>(player, p => { p.dash = dash; p.invincibility = invincibility; p.platformExtension = extension; p.headphone = headphone; p.boots = boots; p.charge = charge; });

		// One ragdoll prefab is shared by all four characters.
		GameObject ragdoll = Prefab("Ragdoll");
		PlayerMesh mesh = Add<PlayerMesh>(player, m => {
			m.health = health;
			m.meshConfigs = Enumerable.Range(0, 4).Select(i => {
				// Bodies are named by CharacterName 0 to 3, as on the menu, and start hidden.
				GameObject body = Hidden(((CharacterName)i).ToString(), player);
				Animation clips = Add<Animation>(body);
				Add<PlayerAnimation>(body, a => {
					a.motor = motor; a.moveController = move;
					a.run = Clip(clips, "run", 0.6f); a.takeoff = Clip(clips, "takeoff", 0.2f); a.upwards = Clip(clips, "upwards", 0.4f);
					a.flip = Clip(clips, "flip", 0.4f); a.downwards = Clip(clips, "downwards", 0.4f);
					a.landing = Clip(clips, "landing", 0.3f); a.rolling = Clip(clips, "rolling", 0.5f);
				});
				Add<SkinnedMeshRenderer>(New("Mesh", body));
				// The "Head" and "Feet" children are the bone paths used by BoneMesh and by
				// PowerUpsGiver's configs.
				New("Head", body, 0f, 1.8f);
				New("Feet", body);
				return new PlayerMesh.MeshConfig { name = (CharacterName)i, playable = body, ragdoll = ragdoll };
			}).ToArray();
		});

		// The effects: the hit flash, the power-ups' looks (their meshes on the character's head and feet, back home
		// when their holder is switched off) and the double jump's burst.
		health.fx = Add<HealthFX>(player, f => {
			// The hit flash is red and the invincibility flash below is blue. Both start hidden
			// through Flash.
			f.health = health; f.playerMesh = mesh; f.colorChanger = Flash(player, "HitFlash", Color.red);
			f.particles = Particles("HitParticles", 1f); f.particlesOffset = new Vector3(0f, 1f, -1f); f.enabled = false;
		});
		Add<InvincibilityFX>(player, f => { f.powerUp = invincibility; f.playerMesh = mesh; f.dash = dash; f.trailRenderer = Hidden("Trail", player); f.colorChanger = Flash(player, "InvincibleFlash", Color.blue); f.enabled = false; });
		Add<DashFX>(player, f => { f.powerUp = dash; f.playerMesh = mesh; f.comet = Hidden("Comet", player); f.enabled = false; });
		GameObject headphoneMesh = BoneMesh(magnet, "HeadphoneMesh", mesh, "Head", 0f);
		Add<HeadphoneFX>(magnet, f => { f.powerUp = headphone; f.dash = dash; f.mesh = headphoneMesh; f.particles = Hidden("HeadphoneParticles", magnet); f.enabled = false; });
		Add<ReattachObject>(magnet, r => r.objectsToReattach = new[] { headphoneMesh });
		GameObject leftBoot = BoneMesh(breaker, "LeftBoot", mesh, "Feet", -0.2f), rightBoot = BoneMesh(breaker, "RightBoot", mesh, "Feet", 0.2f);
		Add<BootsFX>(breaker, f => { f.powerUp = boots; f.dash = dash; f.leftMesh = leftBoot; f.rightMesh = rightBoot; f.enabled = false; });
		Add<ReattachObject>(breaker, r => r.objectsToReattach = new[] { leftBoot, rightBoot });
		// Switching characters leaves the power-ups' meshes as their effects set them.
		mesh.transformsToIgnore = new[] { headphoneMesh.transform, leftBoot.transform, rightBoot.transform };
		// This burst lasts 0.5 s, shorter than the other bursts' 1 s.
		Add<DoubleJumpFX>(player, f => { f.moveController = move; f.particles = Particles("DoubleJumpParticles", 0.5f); f.time = 1f; });

		// The city behind the run scrolls with the camera; the billboards on the roofs take turns at the posters.
		GameObject skyline = New("Skyline");
		// Set far back at z 60 and raised 8.
		skyline.transform.position = new Vector3(0f, 8f, 60f);
		Add<MeshRenderer>(skyline);
		// The status printer reads this material's mainTextureOffset.x as the background's scroll.
		Add<MaterialOffset>(skyline, o => { o.material = new Material(Shader.Find("Diffuse")) { name = "Skyline" }; o.direction = new Vector2(1f, 0f); });
		Add<Background>(skyline, b => { b.playerCamera = camera.transform; b.offsetSpeed = 0.5f; });
		// Loads Poster1 to Poster3 from Resources.
		Add<OutdoorManager>(New("OutdoorManager"), o => o.textures = Enumerable.Range(1, 3).Select(i => Resources.Load("Outdoor/Poster" + i) as Texture).ToArray());

		Add<GameManager>(New("GameManager"), g => { g.player = player; g.storage = New("Storage").transform; g.bootsTag = "Boots"; });
		Add<FloorManager>(New("FloorManager"));
		Add<PlatformObjectManager>(New("PlatformObjectManager"), p => p.prefabs = ObjectPrefabs());

		// The floor change: the transition camera plays the effect while the gameplay camera is off.
		GameObject transition = New("TransitionCamera");
		// Tagged like the gameplay camera, but its Camera starts disabled.
		transition.tag = "MainCamera";
		Add<Camera>(transition, c => c.enabled = false);
		Add<TransformingFX>(transition, t => {
			// The ride's objects start hidden under "Elevator Ride".
			t.mainCameraRoot = camera; t.objectsRoot = Hidden("Elevator Ride"); t.background = Add<MeshRenderer>(New("Shaft", transition));
			t.moveController = move; t.time = 3f; t.backSpeed = 1f; t.cameraMoveSpeed = 2f; t.cameraToPlayerOffset = new Vector3(0f, 2f, -8f); t.enabled = false;
		});
		Add<FloorTransition>(transition);

		GameObject content = New("Content");
		GameContentManager manager = Add<GameContentManager>(content);
		// The screens are built before the first roof because the tutorial steps need the HUD this
		// returns.
		UITutorialManager tutorialHud = GameScreens(content, manager, health);

		GameObject platforms = New("PlatformManager");
		GameObject initial = BuildInitialPlatform(move, tutorialHud);
		// The first roof becomes a child of the manager's object.
		initial.transform.parent = platforms.transform;
		Add<PlatformManager>(platforms, p => {
			p.initialPlatform = initial;
			// Centred on the origin, so x spans 500000 on either side, y spans 8 and z spans 10.
			p.spawnBounds = new Bounds(Vector3.zero, new Vector3(1000000f, 16f, 20f));
			p.platformsAhead = 3;
			// One prefab per size class, with widths from 12 (smallest) to 50 (largest). The
			// status printer takes the second queued roof as the next one.
			p.smallest = new List<GameObject> { PlatformPrefab(12f) };
			p.small = new List<GameObject> { PlatformPrefab(18f) };
			p.medium = new List<GameObject> { PlatformPrefab(26f) };
			p.large = new List<GameObject> { PlatformPrefab(36f) };
			p.largest = new List<GameObject> { PlatformPrefab(50f) };
			p.selectors = new List<PlatformSelector> {
				Selector(platforms, Level.EASY, 3, 3, 2, 0, 0),
				Selector(platforms, Level.MEDIUM, 1, 2, 3, 2, 1),
				Selector(platforms, Level.HARD, 0, 1, 2, 3, 2),
				Selector(platforms, Level.EXTREME, 0, 0, 1, 3, 3),
			};
		});

		Add<PowerUpsGiver>(New("PowerUpsGiver"), g => {
			g.playerMesh = mesh;
			// A point 30 units along the first roof, between the tutorial's first cone and the
			// high jump step.
			g.easyPosition = New("EasyPosition", initial, 30f, 0f).transform;
			g.headphone = new PowerUpsGiver.Config { cameraZoom = zoom(), bonePath = "Head" };
			g.boots = new PowerUpsGiver.Config { cameraZoom = zoom(), bonePath = "Feet" };
			// The headphones are given after 1 game and the boots after 2.
			g.gamesToGiveHeadphone = 1;
			g.gamesToGiveBoots = 2;
		});
	}

	// ---- the game scene: the nine screens ------------------------------------------------------------------------

	static UITutorialManager GameScreens(GameObject content, GameContentManager manager, Health health)
	{
		manager.background = Add<ContentController>(New("Background", content));

		GameObject missions = manager.currentMissions = Screen("CurrentMissions", content);
		Label(missions, "Buttons", "START  TUTORIAL  STORY");
		// Completed shows the total. The three slots follow the same pattern as the other screens.
		UICurrentMissionsManager current = Add<UICurrentMissionsManager>(missions, m => { m.totalMissions = Label(missions, "Completed"); m.missions = MissionSlots(missions, 3); m.contentManager = manager; });

		GameObject story = manager.story = Screen("Story", content);
		string[] pages = { "The city sleeps, but the music does not.", "Notes fell from the sky onto the rooftops.", "Run, jump and bring the music back!" };
		Add<UIStoryManager>(story, s => {
			s.currentMissionsManager = current;
			s.individualScreenTime = 3f;
			s.storyPage = pages.Select((text, i) => {
				GameObject page = New("Page" + (i + 1), story);
				Label(page, "Text", text);
				// The pages start disabled. UIStoryManager gets them in text order, with 3 s each.
				return Add<ChangeImageAnimation>(page, a => a.enabled = false);
			}).ToArray();
		});

		GameObject tutorial = manager.tutorial = Screen("Tutorial", content);
		GameObject dialog = New("Dialog", tutorial);
		// The dialog's controller and text label sit on one child. This manager is what
		// BuildInitialPlatform gives each tutorial step.
		UITutorialManager tutorialHud = Add<UITutorialManager>(tutorial, t => { t.dialog = Add<ContentController>(dialog); t.text = Label(dialog, "Text"); });

		GameObject equips = manager.equips = Screen("Equips", content);
		Label(equips, "Buttons", "EXTRA LIFE  EXTRA CHANCE  DASH");
		Func<string, UIEquipsManager.ItemButton> button = id => {
			// The object name is the id with its first letter capitalised, for example "extraLife"
			// becomes "ExtraLife".
			GameObject activated = New(char.ToUpper(id[0]) + id.Substring(1), equips);
			Label(activated, "Label");
			return new UIEquipsManager.ItemButton { itemID = id, activated = activated };
		};
		Add<UIEquipsManager>(equips, e => {
			e.time = 3f; e.extraLife = button("extraLife"); e.extraChance = button("extraChance"); e.dash = button("dash");
			// PowerUpsController is found on the runner through its Health. It must already exist,
			// so BuildGame adds it before calling GameScreens.
			e.manager = manager; e.powerUpController = health.GetComponent<PowerUpsController>(); e.targetHealth = health;
		});

		GameObject hud = manager.inGame = Screen("HUD", content);
		GameObject controls = New("HUD", hud), collected = New("PowerUpCollected", hud), info1 = New("PowerUpInfo1", hud), info2 = New("PowerUpInfo2", hud);
		Label(controls, "Buttons", "PAUSE  JUMP");
		Label(collected, "Text", "Power-up collected!");
		// The panel is named by the text before ':', for example "Headphones", and starts hidden
		// under the given info screen.
		Func<GameObject, string, GameObject> infoPanel = (parent, text) => { GameObject panel = Hidden(text.Split(':')[0], parent); Label(panel, "Text", text); return panel; };
		// Listed in order: controls, collected notice, then the two info screens.
		Stack(hud, 0, controls, collected, info1, info2);
		// The bar starts at y 300, the same point as the tween's from value.
		GameObject bar = New("MissionBar", hud, 0f, 300f), toCollectable = Hidden("NextCollectable", hud);
		Add<UIHUDManager>(hud, h => {
			// Five life sprites, all starting as "hud_lifeOn".
			h.health = Enumerable.Range(1, 5).Select(i => Sprite(hud, "Life" + i, "hud_lifeOn")).ToArray();
			h.collectedNotes = new[] { Label(hud, "Notes", "0") };
			h.distance = new[] { Label(hud, "Distance", "0") };
			h.energy = Add<UISlider>(New("Energy", hud));
			h.missionAcomplished = Label(bar, "Completed");
			h.missionIcon = Sprite(bar, "Icon");
			// Slides down from 300 to 200 over 0.5 s and starts disabled.
			h.missionCompletedBar = Add<TweenPosition>(bar, t => { t.from = new Vector3(0f, 300f, 0f); t.to = new Vector3(0f, 200f, 0f); t.duration = 0.5f; t.enabled = false; });
			h.timeToRetract = 3f;
			h.distanceToCollectableBar = toCollectable;
			h.distanceToCollectable = Label(toCollectable, "Meters");
			h.collectableIcon = Sprite(toCollectable, "Icon");
			// The headphones and boots panels share info1 and info2, so each info screen holds one
			// panel for each power-up.
			h.headphonesCollectedScreens = new[] { infoPanel(info1, "Headphones: they pull the notes to you."), infoPanel(info2, "Headphones: they run on the battery charge. RESUME") };
			h.bootsCollectedScreens = new[] { infoPanel(info1, "Boots: they break the obstacles ahead."), infoPanel(info2, "Boots: they give you a jump in the air. RESUME") };
		});

		GameObject pause = manager.pause = Screen("Pause", content);
		Label(pause, "Buttons", "RESUME  RESTART  QUIT  MUSIC  SOUND");
		// Both toggles send their messages to the pause screen itself.
		Add<UIPauseManager>(pause, p => { p.missions = MissionSlots(pause, 3); p.fxButton = Toggle(pause, "Sound", pause); p.musicButton = Toggle(pause, "Music", pause); });

		GameObject results = manager.results = Screen("Results", content);
		// GC starts hidden, while the button and skip captions start shown.
		GameObject gc = Hidden("GC", results), buttons = New("Buttons", results), skip = New("Skip", results);
		Label(buttons, "Text", "PLAY AGAIN  QUIT  RANK  FACEBOOK  TWITTER");
		Label(skip, "Text", "SKIP");
		Add<UIResultsManager>(results, r => {
			r.distance = new LabelAnimation { label = Label(results, "Distance") };
			r.bestDistance = new NewRecordAnimation { label = Label(results, "Best") };
			r.coins = new LabelAnimation { label = Label(results, "Notes") };
			r.totalCoins = new LabelAnimation { label = Label(results, "TotalNotes") };
			r.accumulated = new ProgressBarAnimation { bar = Add<UISlider>(New("Progress", results)), label = Label(results, "ToNextCollectable") };
			List<UIMission> slots = MissionSlots(results, 3);
			// Each mission slot gets a "Done" label, and the marks are kept in slot order.
			r.missions = new MissionAnimation { missions = slots, completedMarks = slots.Select(s => Label(s.gameObject, "Done", "completed!").gameObject).ToList() };
			r.gcResult = Add<GameChangerResult>(gc, g => g.points = Label(gc, "Points"));
			r.buttons = new List<GameObject> { buttons };
			r.skipButtons = new List<GameObject> { skip };
		});

		// false marks the store as opened in the game scene. These two screens come last, after
		// the nine screen fields above.
		manager.store = StoreScreen(content, false);
		manager.collectables = CollectablesScreen(content);
		// Returned so that BuildGame can pass it to the first roof's tutorial steps.
		return tutorialHud;
	}
}
