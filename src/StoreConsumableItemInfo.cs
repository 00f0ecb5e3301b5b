using UnityEngine;

/// <summary>
/// A row of the store's consumables tab: name, price and quantity held of its item. A click opens
/// the store's popup for the item.
/// </summary>
public class StoreConsumableItemInfo : MonoBehaviour {

	public UILabel title;
	public UILabel price;
	public UILabel quantity;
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
			quantity.text = "x" + ((ConsumableItem)item).Quantity;
		}
	}

	void OnClick ()
	{
		store.ShowPopup (item);
	}
}
