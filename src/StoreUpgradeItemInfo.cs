using UnityEngine;

/// <summary>
/// A row of the store's upgrades tab: name, price and level of its item. A click opens the store's
/// popup for the item.
/// </summary>
public class StoreUpgradeItemInfo : StoreCoinsItemInfo {

	public UILabel level;

	protected override void ShowDetail ()
	{
		level.text = "Level " + ((UpgradableItem)Item).Level;
	}
}
