// Part of the stand-in of the Unity engine: saved settings, kept in a file under Application.persistentDataPath
// so they last between runs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Int and string settings live in a dictionary read once from a tab-separated text file, and
	/// the whole file is written back after each change.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		/// <summary>Each line: type letter, key, value, tab separated, with tabs and line breaks escaped.</summary>
		private static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), value = Unescape(parts[2]);
					values[key] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
				}
				return values;
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		private static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		private static void Set(string key, object value)
		{
			if (Values.TryGetValue(key, out object old) && Equals(old, value)) return;
			Values[key] = value;
			// Each change is written to disk at once, unlike Unity, which writes only on Save or
			// when the application quits.
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : "s") + "\t" + Escape(p.Key) + "\t" +
				Escape(System.Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		internal static void Reload() { values = null; }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetString(string key, string value) { Set(key, value); }
	}
}
