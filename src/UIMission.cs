using UnityEngine;

/// <summary>
/// One mission slot of a missions list: shows the title, description and icon of its mission.
/// </summary>
public class UIMission : MonoBehaviour {

	public UILabel title;
	public UILabel description;
	public UISprite icon;

	private Mission mission;

	/// <summary>
	/// Setting a mission fills the slot and shows it again if it was hidden.
	/// </summary>
	public Mission Mission {
		get {
			return mission;
		}
		set {
			mission = value;
			gameObject.SetActiveRecursively (true);
			title.text = mission.Title;
			description.text = mission.Description;
			icon.spriteName = mission.Icon;
		}
	}

	public void HideMission ()
	{
		mission = null;
		gameObject.SetActiveRecursively (false);
	}
}
