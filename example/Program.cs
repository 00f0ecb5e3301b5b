// The start: loads the splash scene and plays frames of 1/30 s, taking the player's actions from standard input,
// one a line, and printing after each what the player would see: the screen, its labels and HUD values, an open
// popup, the run around the runner and the portal page.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	const float Frame = 1f / 30f;

	/// <summary>The optional argument seeds the random rooftops (1 when absent), so a run can be played again.</summary>
	public static void Main(string[] args)
	{
		UnityEngine.Random.seed = args.Length > 0 ? int.Parse(args[0]) : 1;
		// The portal pages are laid out on a 1280x800 canvas; at this size a click's point is the page's own.
		Screen.width = 1280;
		Screen.height = 800;
		Scenes.Register();
		Application.LoadLevel(Scenes.Splash);
		Next();
		Show();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			string[] word = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0 || word[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try {
				if (!Act(word)) break;
			} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
				Console.WriteLine("usage: wait <seconds> | jump | release | key Escape | send <object>[#n] <Message> | click <x> <y> | type <text> | quit");
				continue;
			}
			Show();
		}
	}

	/// <summary>One frame; while a portal call is out it keeps pace with the clock, as the server answers in real time.</summary>
	static void Next()
	{
		Engine.Step(Frame);
		if (GCManager.loading) Thread.Sleep((int)(Frame * 1000f));
	}

	/// <summary>Plays one action; false on quit.</summary>
	static bool Act(string[] word)
	{
		switch (word[0]) {
		case "wait":
			int frames = Math.Max(1, (int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / Frame));
			for (int i = 0; i < frames; i++) Next();
			break;
		case "jump":
		case "release":
			// The jump button: the input button the runner reads, and the HUD button's message.
			bool down = word[0] == "jump";
			Input.SetButton("Jump", down);
			GameObject content = GameObject.Find("Content");
			if (content && content.GetComponent<GameContentManager>()) content.SendMessage(down ? "JumpPress" : "JumpRelease");
			Next();
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), word[1]);
			Input.SetKey(key, true);
			Next();
			Input.SetKey(key, false);
			Next();
			break;
		case "send":
			GameObject target = Find(word[1]);
			if (target == null) {
				Console.WriteLine("no active object " + word[1]);
				return true;
			}
			target.SendMessage(word[2], SendMessageOptions.DontRequireReceiver);
			Next();
			break;
		case "click":
			// x, y from the top left, as the pages lay out; Unity's mouse counts from the bottom left.
			Vector3 point = new Vector3(float.Parse(word[1], CultureInfo.InvariantCulture), Screen.height - float.Parse(word[2], CultureInfo.InvariantCulture), 0f);
			Input.SetMouse(point, true);
			Next();
			Input.SetMouse(point, false);
			Next();
			break;
		case "type":
			// "\b" types a backspace.
			Input.Type(word.Length > 1 ? string.Join(" ", word.Skip(1)).Replace("\\b", "\b") : "");
			Next();
			break;
		case "quit":
			return false;
		default:
			throw new FormatException();
		}
		return true;
	}

	/// <summary>The active object of that name; "name#n" is the n-th of them, in the order the view lists them.</summary>
	static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#'), n = 1;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
		return Engine.SceneObjects().Where(g => g.active && g.name == name).Skip(n - 1).FirstOrDefault();
	}

	static string Named(GameObject go)
	{
		var same = Engine.SceneObjects().Where(g => g.active && g.name == go.name).ToList();
		return same.Count > 1 ? go.name + "#" + (same.IndexOf(go) + 1) : go.name;
	}

	static void Show()
	{
		ContentManager content = Object.FindObjectOfType<ContentManager>();
		Console.WriteLine("[" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s] " + Application.loadedLevelName
			+ (content ? ", screen " + content.currentScreen : "") + (Time.timeScale == 0f ? ", time stopped" : ""));
		// The visible widgets, by the object holding them: labels' texts, sprites' names, sliders' values.
		var widgets = Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>()
			.Where(w => w.enabled && Shown(w))
			.GroupBy(w => w.transform.parent != null ? w.transform.parent.gameObject : w.gameObject);
		foreach (var group in widgets) {
			Console.WriteLine("  " + Named(group.Key) + ": " + string.Join(", ", group.Select(w => (w.gameObject == group.Key ? "" : w.name + "=") + Value(w))));
		}
		Run();
		if (GUI.DrawnTexts.Count > 0) Console.WriteLine("  portal: " + string.Join(" ", GUI.DrawnTexts));
	}

	/// <summary>Drawn by NGUI: enabled, not transparent, with something to show, and its whole panel active.</summary>
	static bool Shown(MonoBehaviour w)
	{
		for (Transform t = w.transform; t != null; t = t.parent) if (!t.gameObject.active || (t.camera && !t.camera.enabled)) return false;
		if (w is UISlider) return true;
		UIWidget widget = w as UIWidget;
		return widget != null && widget.color.a > 0f && Value(w) != "";
	}

	static string Value(MonoBehaviour w)
	{
		if (w is UILabel) return ((UILabel)w).text;
		if (w is UISprite) return ((UISprite)w).spriteName;
		return Math.Round(((UISlider)w).sliderValue * 100f) + "%";
	}

	/// <summary>The run as the player sees it: the runner, the edge and gap ahead, and what stands on the way.</summary>
	static void Run()
	{
		GameObject player = GameManager.Player;
		if (!player || !GameCycle.playing || PlatformManager.CurrentPlatform == null) return;
		Vector3 p = player.transform.position;
		PlatformPosition current = PlatformManager.CurrentPlatform.GetComponent<PlatformPosition>();
		string state = string.Format(CultureInfo.InvariantCulture, "  run: x {0:0.0} y {1:0.0}{2}, {3} floor, level {4}, lives {5}",
			p.x, p.y, player.GetComponent<MovementMotor>().IsGrounded ? " grounded" : " in the air",
			FloorManager.CurrentFloor, LevelManager.CurrentLevel.Mode, player.GetComponent<Health>().Lives);
		var powerUps = player.GetComponentsInChildren<PowerUp>().Where(u => u.enabled).Select(u => u.powerUpName.ToString()).ToList();
		if (powerUps.Count > 0) state += ", power-ups " + string.Join(" ", powerUps);
		// The chosen character's clip and how far the city behind has scrolled.
		PlayerAnimation body = player.GetComponentInChildren<PlayerAnimation>();
		if (body) {
			AnimationClip[] clips = { body.run, body.takeoff, body.upwards, body.flip, body.downwards, body.landing, body.rolling };
			state += ", clip " + (clips.Where(c => body.animation.IsPlaying(c.name)).Select(c => c.name).FirstOrDefault() ?? "none");
		}
		MaterialOffset skyline = Object.FindObjectOfType<MaterialOffset>();
		if (skyline) state += string.Format(CultureInfo.InvariantCulture, ", background {0:0.00}", skyline.material.mainTextureOffset.x);
		var next = PlatformManager.PlatformQueue.Skip(1).Select(g => g.GetComponent<PlatformPosition>()).FirstOrDefault();
		state += string.Format(CultureInfo.InvariantCulture, ", edge in {0:0.0}", current.WorldEnd().x - p.x);
		if (next != null) {
			state += string.Format(CultureInfo.InvariantCulture, ", then a gap of {0:0.0} to a roof {1:+0.0;-0.0;0} high",
				next.WorldBegin().x - current.WorldEnd().x, next.WorldBegin().y - current.WorldEnd().y);
		}
		Console.WriteLine(state);
		// The effects on, and the particle bursts still alive.
		var effects = Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(m => m.enabled && (m is PowerUpFX || m is HealthFX)).Select(m => m.GetType().Name)
			.Concat(Object.FindObjectsOfType(typeof(CFX_AutoDestructShuriken)).Cast<Component>().Select(c => c.name.Replace("(Clone)", ""))).ToList();
		if (effects.Count > 0) Console.WriteLine("  effects: " + string.Join(", ", effects));
		// Within 20 units ahead: obstacles, boxes, batteries, elevators and power-ups by name, notes counted.
		var ahead = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
			.Where(c => c.enabled && c.isTrigger && c.transform.position.x > p.x - 1f && c.transform.position.x < p.x + 20f && !c.attachedRigidbody)
			.Where(c => c.GetComponent<ObstacleCollision>() || c.GetComponent<SpecialBoxCollected>() || c.GetComponent<Battery>() || c.GetComponent<TransitionOnTrigger>())
			.OrderBy(c => c.transform.position.x)
			.Select(c => string.Format(CultureInfo.InvariantCulture, "{0} +{1:0.0}", c.name.Replace("(Clone)", ""), c.transform.position.x - p.x)).ToList();
		int notes = Object.FindObjectsOfType(typeof(DestroyObjectOnTrigger)).Cast<Component>()
			.Count(c => (c.GetComponent<ScoreOnTrigger>() || c.GetComponent<ExtraNotesOnTrigger>()) && c.transform.position.x > p.x && c.transform.position.x < p.x + 20f);
		var pickups = Object.FindObjectsOfType(typeof(PowerUpCollected)).Cast<PowerUpCollected>()
			.Where(c => c.transform.position.x > p.x - 1f && c.transform.position.x < p.x + 20f).Select(c => string.Format(CultureInfo.InvariantCulture, "{0} +{1:0.0}", c.powerUp, c.transform.position.x - p.x));
		if (notes > 0) ahead.Add(notes + " notes");
		ahead.AddRange(pickups);
		if (ahead.Count > 0) Console.WriteLine("  ahead: " + string.Join(", ", ahead));
	}
}
