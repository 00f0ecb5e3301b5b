/// <summary>
/// Buys items: with notes from the Wallet, or through the item's InAppItem handler when it has one.
/// </summary>
public static class Store {
	
	public enum Status {
		BuySuccesfull,
		Error
	}
	
	/// <summary>
	/// Not enough notes, or an item that cannot take another purchase (a permanent item already
	/// bought, an upgrade at its last level), gives Error and changes nothing.
	/// </summary>
	public static Status BuyItem(Item item) {
		InAppItem inAppItem = item.handler as InAppItem;
		if(inAppItem) {
			return inAppItem.Buy();
		}
		
		int price = int.Parse(item.Price);
		if(!Wallet.HasCoins(price) || !item.Acquire()) {
			return Status.Error;
		}
		
		Wallet.AddCoins(-price);
		Inventory.ItemsUpdated();
		return Status.BuySuccesfull;
	}
}
