using UnityEngine;

/// <summary>
/// A row of the store's consumables tab: name, price and quantity held of its item. A click opens
/// the store's popup for the item.
/// </summary>
public class StoreConsumableItemInfo : StoreCoinsItemInfo {

	public UILabel quantity;

	protected override void ShowDetail ()
	{
		quantity.text = "x" + ((ConsumableItem)Item).Quantity;
	}
}
