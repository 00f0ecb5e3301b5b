// Stand-in for NGUI's Localization: the loaded language table; Get gives a key's entry, or the key itself.
using System.Collections.Generic;

public class Localization
{
	public static readonly Localization instance = new Localization ();

	private Dictionary<string, string> table = new Dictionary<string, string> ();

	/// <summary>
	/// Loads a language table written as NGUI's text assets are, one "key = value" a line.
	/// </summary>
	public void Load (string text)
	{
		table.Clear ();
		foreach (string line in text.Split ('\n')) {
			int split = line.IndexOf ('=');
			if (split > 0) {
				table [line.Substring (0, split).Trim ()] = line.Substring (split + 1).Trim ();
			}
		}
	}

	public string Get (string key)
	{
		string value;
		return key != null && table.TryGetValue (key, out value) ? value : key;
	}
}
