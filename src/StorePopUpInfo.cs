using UnityEngine;

/// <summary>
/// The store's purchase popup: name, price, and the level of an upgrade or the quantity held of a
/// consumable, for the item a row opened it for.
/// </summary>
public class StorePopUpInfo : MonoBehaviour {

	public UILabel title;
	public UILabel price;
	public UILabel level;

	private Item item;

	public Item Item {
		get {
			return item;
		}
		set {
			item = value;
			title.text = Localization.instance.Get (item.name);
			price.text = item.Price;
			if (item is UpgradableItem) {
				level.text = "Level " + ((UpgradableItem)item).Level;
			} else if (item is ConsumableItem) {
				level.text = "x" + ((ConsumableItem)item).Quantity;
			} else {
				level.text = string.Empty;
			}
		}
	}
}
