using UnityEngine;

/// <summary>
/// Shows or hides its object with everything under it (the menu background, the tutorial dialog).
/// </summary>
public class ContentController : MonoBehaviour {

	public void Activate ()
	{
		gameObject.SetActiveRecursively (true);
	}

	public void Deactivate ()
	{
		gameObject.SetActiveRecursively (false);
	}
}
