using UnityEngine;

/// <summary>
/// A row of the collectables screen: the icon of its collectable and, until it is unlocked, the
/// metres it needs. A click on an unlocked fact shows the fact.
/// </summary>
public class CollectableInfo : MonoBehaviour {

	public UISprite icon;
	public UILabel meters;

	private UICollectableManager manager;
	private Collectable collectable;

	public UICollectableManager Manager {
		get { return manager; }
		set { manager = value; }
	}

	public Collectable Collectable {
		get {
			return collectable;
		}
		set {
			collectable = value;
			icon.spriteName = collectable.Icon;
			meters.text = collectable.Completed ? string.Empty : collectable.meters + "m";
		}
	}

	void OnClick ()
	{
		if (collectable.Completed) {
			manager.ShowFact (collectable as FactCollectable);
		}
	}
}
