// The base of every test: a fresh engine, saved data in a new temp folder, the game's static state reset,
// and the few helpers the tests drive the scenes with (frames, NGUI button messages, portal clicks).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable
{
	protected const float Frame = 1f / 30f;
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid().ToString("N"));

	protected Fixture()
	{
		Application.persistentDataPath = dataPath;
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Screen.width = 1280;
		Screen.height = 800;
		UnityEngine.Random.seed = 1;
		// Statics the scenes don't set again: the run flags, the portal's flags and player, the billing answer.
		GameCycle.playing = true;
		GameCycle.paused = false;
		GCManager.loading = GCManager.loginAPIDone = GCManager.registerAPIDone = GCManager.resetAPIDone = GCManager.listOfGamesDone = false;
		GCManager.errorMsg = string.Empty;
		GCManager.gameList.Clear();
		GCUserDetails user = GCUserDetails.GetInstance();
		user.isLoggedIn = user.skipLogin = user.termsAccepted = false;
		user.gcPoints = 0;
		InAppBilling.SetPaidForTests(false);
		Scenes.Register();
	}

	/// <summary>Scripts must not have thrown: the engine logs and keeps what they threw.</summary>
	public void Dispose()
	{
		string errors = string.Join("\n", Engine.Errors);
		Engine.Reset();
		InAppBilling.SetPaidForTests(false);
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
		Assert.True(errors == "", "scripts threw:\n" + errors);
	}

	/// <summary>Frames of 1/30 s for that many seconds.</summary>
	protected static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)); i++) Engine.Step(Frame);
	}

	/// <summary>Frames until the condition holds; false if it still doesn't after that many (scaled or frozen) seconds.</summary>
	protected static bool WaitFor(Func<bool> condition, float seconds, int sleepMs = 0)
	{
		for (int i = 0; i < seconds / Frame; i++) {
			if (condition()) return true;
			if (sleepMs > 0) Thread.Sleep(sleepMs);
			Engine.Step(Frame);
		}
		return condition();
	}

	/// <summary>The n-th scene object of that name on show: it and its parents active, no camera on the way switched off.</summary>
	protected static GameObject Find(string name, int n = 1)
	{
		return Engine.SceneObjects().Where(g => g.name == name && OnShow(g)).Skip(n - 1).FirstOrDefault();
	}

	static bool OnShow(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent) if (!t.gameObject.active || (t.camera && !t.camera.enabled)) return false;
		return true;
	}

	/// <summary>What an NGUI button does: its message to the named screen object, then a frame.</summary>
	protected static void Send(string objectName, string message)
	{
		GameObject target = Find(objectName);
		Assert.True(target != null, "no active " + objectName);
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		Engine.Step(Frame);
	}

	/// <summary>A key pressed one frame and released the next.</summary>
	protected static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step(Frame);
		Input.SetKey(key, false);
		Engine.Step(Frame);
	}

	/// <summary>The screen the scene's content manager shows.</summary>
	protected static string Shown() { return UnityEngine.Object.FindObjectOfType<ContentManager>().currentScreen; }

	/// <summary>An NGUI click (OnClick) on the first active component of that type matching the condition.</summary>
	protected static void ClickOn<T>(Func<T, bool> which) where T : Component
	{
		T target = UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().First(t => OnShow(t.gameObject) && which(t));
		target.SendMessage("OnClick");
		Engine.Step(Frame);
	}

	/// <summary>The text of a label named child under an active object named parent.</summary>
	protected static string Label(string parent, string child)
	{
		GameObject go = Find(parent);
		Assert.True(go != null, "no active " + parent);
		Transform t = go.transform.Find(child);
		Assert.True(t != null, parent + " has no " + child);
		return t.GetComponent<UILabel>().text;
	}

	/// <summary>A click at a point of the portal page (x, y from the top left), pressed one frame and released the next.</summary>
	protected static void Click(float x, float y)
	{
		Vector3 point = new Vector3(x, Screen.height - y, 0f);
		Input.SetMouse(point, true);
		Engine.Step(Frame);
		Input.SetMouse(point, false);
		Engine.Step(Frame);
	}

	/// <summary>Clicks a text field and types into it.</summary>
	protected static void Fill(float x, float y, string text)
	{
		Click(x, y);
		Input.Type(text);
		Engine.Step(Frame);
	}

	/// <summary>The splash scene played through to the main menu.</summary>
	protected static void StartAtMenu()
	{
		Application.LoadLevel(Scenes.Splash);
		Assert.True(WaitFor(() => Application.loadedLevelName == Scenes.Menu && Find("MainMenu") != null && Shown() == "MainMenu", 10f), "the splash never led to the menu");
	}

	/// <summary>The game scene as the menu loads it, with its missions screen up.</summary>
	protected static void StartGameScene()
	{
		Application.LoadLevel(Scenes.Game);
		Assert.True(WaitFor(GameReady, 2f), "the game scene never showed its missions");
	}

	/// <summary>The game scene has started and waits on its missions screen.</summary>
	protected static bool GameReady()
	{
		return Application.loadedLevelName == Scenes.Game && GameCycle.paused && Find("CurrentMissions") != null;
	}

	/// <summary>The game scene and a Normal run started from its missions screen (not the first game, so no story).</summary>
	protected static void StartRun()
	{
		StartGameScene();
		Profile.FirstGame = false;
		Send("CurrentMissions", "OnStartClicked");
		Assert.True(GameCycle.playing && !GameCycle.paused);
	}

	/// <summary>The jump button: what the runner's input reads and the message the HUD button sends.</summary>
	protected static void Jump(bool down)
	{
		Input.SetButton("Jump", down);
		GameObject content = GameObject.Find("Content");
		if (content) content.SendMessage(down ? "JumpPress" : "JumpRelease", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Plays the run until the condition holds (false if it doesn't within the seconds): a full jump at
	/// each roof's edge and over each obstacle ahead.</summary>
	protected static bool Play(Func<bool> until, float seconds)
	{
		float held = -1f;
		for (int i = 0; i < seconds / Frame && !until(); i++) {
			GameObject player = GameManager.Player;
			if (held >= 0f && Time.realtimeSinceStartup - held > 0.35f) {
				Jump(false);
				held = -1f;
			} else if (held < 0f && GameCycle.playing && !GameCycle.paused && player.GetComponent<MovementMotor>().IsGrounded) {
				float x = player.transform.position.x;
				float edge = PlatformManager.CurrentPlatform.GetComponent<PlatformPosition>().WorldEnd().x - x;
				bool obstacle = UnityEngine.Object.FindObjectsOfType(typeof(ObstacleCollision)).Cast<Component>()
					.Any(o => o.collider.enabled && o.transform.position.x - x > 1.5f && o.transform.position.x - x < 4.5f);
				if (edge < 1.2f || obstacle) {
					Jump(true);
					held = Time.realtimeSinceStartup;
				}
			}
			Engine.Step(Frame);
		}
		if (held >= 0f) Jump(false);
		return until();
	}
}
