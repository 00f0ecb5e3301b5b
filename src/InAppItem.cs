using UnityEngine;

/// <summary>
/// Sits on the "Handler" child of a notes pack item (e.g. "pack001"): the pack is paid with money
/// through the in-app billing service, with the pack's id as product.
/// </summary>
public class InAppItem : MonoBehaviour {
	
	/// <summary>
	/// Notes the pack gives.
	/// </summary>
	public int coins;
	
	/// <summary>
	/// Notes are added only when the service says the pack was paid.
	/// </summary>
	public Store.Status Buy() {
		if(!InAppBilling.Purchase(transform.parent.name)) {
			return Store.Status.Error;
		}
		Wallet.AddCoins(coins);
		return Store.Status.BuySuccesfull;
	}
}
