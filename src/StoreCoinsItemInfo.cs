using UnityEngine;

/// <summary>
/// A row of the store's coins tab (a notes pack): name and price of its item. A click opens the
/// store's popup for the item. The rows of the other tabs add their item's own detail.
/// </summary>
public class StoreCoinsItemInfo : MonoBehaviour {

	public UILabel title;
	public UILabel price;
	/// <summary>
	/// The notes sign beside the price; the store removes it for an item paid with money.
	/// </summary>
	public GameObject currency;

	private UIStoreManager store;
	private Item item;

	public UIStoreManager Store {
		get { return store; }
		set { store = value; }
	}

	public Item Item {
		get {
			return item;
		}
		set {
			item = value;
			title.text = Localization.instance.Get (item.name);
			price.text = item.Price;
			ShowDetail ();
		}
	}

	protected virtual void ShowDetail ()
	{
	}

	void OnClick ()
	{
		store.ShowPopup (item);
	}
}
