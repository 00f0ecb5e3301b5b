using UnityEngine;

/// <summary>
/// The GC panel of the results screen: the logged-in player's GC points.
/// </summary>
public class GameChangerResult : MonoBehaviour {

	public UILabel points;

	public void Enable ()
	{
		gameObject.SetActiveRecursively (true);
		points.text = GCUserDetails.GetInstance ().gcPoints.ToString ();
	}
}
