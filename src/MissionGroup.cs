using UnityEngine;

/// <summary>
/// Sits on the parent of each Mission and supplies its title and icon.
/// </summary>
public class MissionGroup : MonoBehaviour
{
	/// <summary>
	/// Title of the group.
	/// </summary>
	public string title;
	
	/// <summary>
	/// Title of the icon.
	/// </summary>
	public string icon;

	public string Title
	{
		get { return title; }
	}

	public string Icon
	{
		get { return icon; }
	}
}
