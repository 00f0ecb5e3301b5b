/*
 * Pre-run equipment screen offering three consumables. Each time its camera activates, it shows
 * the stock or price of each item and starts a timer that switches to the in-game screen after
 * time seconds. Clicking an item uses it if in stock or buys it otherwise, then applies its
 * effect, cancels the timer and switches screens at once. When an item is out of stock and
 * unaffordable, a popup offers the notes pack, and a successful pack purchase runs the same click
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEquipsManager : MonoBehaviour
{
	[System.Serializable]
	public class ItemButton
	{
		public string itemID;
		public GameObject activated;

		/// <summary>
		/// Filled at runtime from itemID in OnCameraChanged rather than saved with the scene.
		/// </summary>
		[System.NonSerialized]
		public ConsumableItem item;

		public void Active ()
		{
			activated.SetActiveRecursively (true);
		}

		public void Deactivate ()
		{
			activated.SetActiveRecursively (false);
		}
	}

	public float time;
	public ItemButton extraLife, extraChance, dash;
	public GameContentManager manager;
	public PowerUpsController powerUpController;
	public Health targetHealth;

	private InAppItem coinPack;
	private string message = "You don't have enough notes to buy this item. Do you want to buy a notes pack?";
	private ItemButton[] buttons = new ItemButton[3];

	void Start ()
	{
		Item itemPack = Inventory.GetItem ("pack001");
		if(itemPack != null) coinPack = (InAppItem)itemPack.handler;
	}

	void OnCameraChanged (GameObject go)
	{
		if (this.gameObject != go) {
			return;
		}
		buttons = new ItemButton[3];
		buttons [0] = extraLife;
		buttons [1] = extraChance;
		buttons [2] = dash;


		int totalActive = 0;
		foreach (ItemButton button in buttons) {
			// A missing item hides its button. An item in stock shows its quantity, e.g. x2, and
			// one out of stock shows its price, e.g. $50.
			button.item = (ConsumableItem)Inventory.GetItem (button.itemID);
			if(!button.item){
				button.Deactivate ();
			} else if (button.item.Quantity > 0) {
				button.activated.GetComponentInChildren<UILabel> ().text = "x" + button.item.Quantity;
				button.Active ();
				totalActive++;
			} else {
				button.activated.GetComponentInChildren<UILabel> ().text = "$" + button.item.Price;
				button.Active ();
				totalActive++;
			}
		}

		// Uses scaled WaitForSeconds, so the auto-close is held while a popup sets timeScale to 0.
		StartCoroutine (CloseWindow (time));
	}

	void OnextraLifeLabelClicked ()
	{
		if (extraLife.item == null) {
			return;
		}
		if (extraLife.item.Quantity <= 0 && !Wallet.HasCoins(int.Parse(extraLife.item.Price))) {
			Popup.ShowMessage("Get More Notes",message,new List<Popup.Button>(){new Popup.Button("Confirm",ConfirmedExtraLife),new Popup.Button("Cancel",Canceled)});
			Time.timeScale=0;
		}
		// Runs after the popup check as well. With no stock this tries Buy directly, and the item
		// is applied only on success.
		if (extraLife.item.quantity > 0 || Buy (extraLife.item)) {
			extraLife.item.Use ();
			targetHealth.ExtraLife (1);
			// Cancels CloseWindow so it cannot switch screens a second time.
			StopAllCoroutines ();
			manager.ChangeToInGame ();
		}
	}

	void OndashLabelClicked ()
	{
		if (dash.item == null) {
			return;
		}
		if (dash.item.Quantity <= 0 && !Wallet.HasCoins(int.Parse(dash.item.Price))) {
			Popup.ShowMessage("Get More Notes",message,new List<Popup.Button>(){new Popup.Button("Confirm",ConfirmedDash),new Popup.Button("Cancel",Canceled)});
			Time.timeScale=0;
		}
		if (dash.item.quantity > 0 || Buy (dash.item)) {
			dash.item.Use ();
			powerUpController.Dash (((DashItem)dash.item).distance);
			StopAllCoroutines ();
			manager.ChangeToInGame ();
		}
	}

	void OnextraChanceLabelClicked ()
	{
		if (extraChance.item == null) {
			return;
		}
		if (extraChance.item.Quantity <= 0 && !Wallet.HasCoins(int.Parse(extraChance.item.Price))) {
			Popup.ShowMessage("Get More Notes",message,new List<Popup.Button>(){new Popup.Button("Confirm",ConfirmedExtraChance),new Popup.Button("Cancel",Canceled)});
			Time.timeScale=0;
		}
		if (extraChance.item.quantity > 0 || Buy (extraChance.item)) {
			extraChance.item.Use ();
			targetHealth.extraChance = true;
			StopAllCoroutines ();
			manager.ChangeToInGame ();
		}

	}

	void ConfirmedExtraLife(){
		Time.timeScale=1;
		// Start sets coinPack only when pack001 exists. On success the click handler runs again
		// with the new balance.
		Store.Status buyStatus = coinPack.Buy();
		if(buyStatus != Store.Status.BuySuccesfull){
			return;
		}
		OnextraLifeLabelClicked();
	}

	void ConfirmedExtraChance(){
		Time.timeScale=1;
		Store.Status buyStatus = coinPack.Buy();
		if(buyStatus != Store.Status.BuySuccesfull){
			return;
		}
		OnextraChanceLabelClicked();
	}

	void ConfirmedDash(){
		Time.timeScale=1;
		Store.Status buyStatus = coinPack.Buy();
		if(buyStatus != Store.Status.BuySuccesfull){
			return;
		}
		OndashLabelClicked();
	}

	void Canceled(){
		Time.timeScale=1;
	}

	IEnumerator CloseWindow (float time)
	{
		yield return new WaitForSeconds (time);
		manager.ChangeToInGame ();
	}

	bool Buy (Item item)
	{
		// Returns true only for BuySuccesfull; any other status counts as failure.
		Store.Status status = Store.BuyItem (item);
		return status == Store.Status.BuySuccesfull;
		
	}

}
