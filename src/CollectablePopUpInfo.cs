using UnityEngine;

/// <summary>
/// The collectables screen's popup showing the text of an unlocked fact.
/// </summary>
public class CollectablePopUpInfo : MonoBehaviour {

	public UILabel text;

	private FactCollectable factCollectable;

	public FactCollectable FactCollectable {
		get {
			return factCollectable;
		}
		set {
			factCollectable = value;
			text.text = Localization.instance.Get (factCollectable.fact);
		}
	}
}
