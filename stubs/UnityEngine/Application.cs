// Part of the stand-in of the Unity engine: scenes (built by the builders the host registers), URLs, quitting
// and the folder where saved data lives.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Where PlayerPrefs and saved XML go: the PERSISTENT_DATA_PATH setting, else the user's local data folder.</summary>
		public static string persistentDataPath =
			Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");

		public static string loadedLevelName { get; internal set; }

		/// <summary>Set once a script asks the application to quit; the host then stops.</summary>
		public static bool quitRequested { get; private set; }

		/// <summary>The builder that LoadLevel runs for a scene name.</summary>
		public static void RegisterScene(string name, Action build) { Engine.RegisterScene(name, build); }

		/// <summary>Destroys the scene's objects (but those kept on load) and builds the named scene; during a frame, at its end.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit()
		{
			quitRequested = true;
			Console.WriteLine("Application.Quit");
		}
	}
}
