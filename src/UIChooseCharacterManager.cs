/*
 * Character-select screen for four players. checkIsBought marks player 0 as owned, and players 1
 * to 3 map to inventory items player1 to player3 at index minus one. Each time this screen's
 * camera activates, every player is restyled as owned or for sale. Choosing an owned player
 * selects it, records it in PlayerSelection and loads the game scene after a short delay. Choosing
 * any other player opens a purchase or notes-pack popup that pauses time until a button restores
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIChooseCharacterManager : MonoBehaviour {

	[System.Serializable]
	public class Player{
		public UISprite playerSprite;
		public UISprite playerBackground;
		public UISprite playerCheckmark;
		public UILabel playerName;
		public GameObject buySprites;
		public string selectedSpriteName;
		public string unselectedSpriteName;
		public bool purchased;
	}

	public MenuContentManager manager;

	public string gameSceneName;
	public Color selectedColor;
	public Color unselectedColor;
	public Color notPurchasedTextColor;
	public Player[] players;

	private int selectedPlayer = 0;
	/// <summary>
	/// Counts every ChoosePlayerN call. The first players.Length calls, four with four players, are
	/// ignored, and only later calls act.
	/// </summary>
	private int hasStartedAllPlayers = 0;
	private string message = "You don't have enough notes to buy this item. Do you want to buy a notes pack?";
	List<PermanentItem> playerItems;
	List<Color> purchasedBackgroundColor;
	List<float> notPurchasedBackgroundSaturation;
	int currentBuyIndex;

	public int SelectedPlayer{
		get{
			return this.selectedPlayer;
		}
		set{
			Debug.Log("SelectedPlayer: " + value);
			// Unselects the previous player only when the value changes. The new player is always
			// reselected and written to PlayerSelection, even if unchanged.
			if( this.selectedPlayer != value){
				UnselectPlayer(players[this.selectedPlayer]);
			}
			this.selectedPlayer = value;
			PlayerSelection.PlayerSelected = this.selectedPlayer;
			SelectPlayer(players[this.selectedPlayer]);
		}
	}

	void Awake(){
		playerItems = new List<PermanentItem>(3);
		// Holds the background colours set in the editor, captured at Awake and restored by
		// SetPurchased after SetToPurchase changed the saturation. Awake needs at least four
		// players.
		purchasedBackgroundColor = new List<Color>(4);
		notPurchasedBackgroundSaturation = new List<float>(4);
		
		playerItems.Add((PermanentItem)Inventory.GetItem("player1"));
		playerItems.Add((PermanentItem)Inventory.GetItem("player2"));
		playerItems.Add((PermanentItem)Inventory.GetItem("player3"));

		// Indexed by player number; checkIsBought only passes 1 to 3 to SetToPurchase.
		notPurchasedBackgroundSaturation.Add(0f);
		notPurchasedBackgroundSaturation.Add(0.31f);
		notPurchasedBackgroundSaturation.Add(0.14f);
		notPurchasedBackgroundSaturation.Add(0.12f);

		for (int i=0; i<4; i++) {
			purchasedBackgroundColor.Add(players[i].playerBackground.color);
		}
	}
	
	void OnEnable ()
	{
		// Resets the backing field only, so no visuals change and PlayerSelection keeps its old
		// value.
		this.selectedPlayer = 0;
	}
	void OnCameraChanged (GameObject go)
	{
		if (this.gameObject != go) {
			return;
		}
		checkIsBought ();
	}
	void checkIsBought ()
	{
		// Resets all four players to the default state first, then promotes each purchased item;
		// item i styles players[i+1]. A null item leaves that player for sale.
		SetPurchased (players [0], 0);
		SetToPurchase (players [1], 1);
		SetToPurchase (players [2], 2);
		SetToPurchase (players [3], 3);
		for (int i=0; i<playerItems.Count; i++) {
			if (playerItems [i] != null && playerItems [i].Purchased) {
				print("Comprado");
				SetPurchased (players [i + 1], i + 1);
			}
		}
	}

	void SetToPurchase (Player _player, int index)
	{
		_player.buySprites.SetActiveRecursively (true);
		_player.playerName.color = notPurchasedTextColor;
		// Keeps RGB and sets alpha to 0.31, which dims the portrait.
		_player.playerSprite.color = new Color (_player.playerSprite.color.r, _player.playerSprite.color.g, _player.playerSprite.color.b, 0.31f);
		// Converts to HSB so only saturation changes, while hue and brightness stay from the
		// current colour.
		HSBColor color = HSBColor.FromColor (_player.playerBackground.color);
		color.s = notPurchasedBackgroundSaturation [index];
		_player.playerBackground.color = color.ToColor ();
		_player.purchased = false;
	}

	void SetPurchased (Player _player, int index)
	{
		_player.buySprites.SetActiveRecursively (false);
		_player.playerName.color = unselectedColor;
		_player.playerSprite.color = new Color (_player.playerSprite.color.r, _player.playerSprite.color.g, _player.playerSprite.color.b, 1f);
		_player.playerBackground.color = purchasedBackgroundColor [index];
		_player.purchased = true;
	}

	void ChoosePlayer0(){
		hasStartedAllPlayers++;
		// Also cancels any pending WaitToStart, so a later choice overrides an earlier one that is
		// still in its delay.
		this.StopAllCoroutines();
		if(hasStartedAllPlayers <= players.Length){
			return;
		}

		int playerNumber = 0;
		if(players[playerNumber].purchased){
			this.SelectedPlayer = playerNumber;
			Play();
		} else {
			BuyPlayer(playerNumber);
		}
	}
	
	void ChoosePlayer1(){
		hasStartedAllPlayers++;
		this.StopAllCoroutines();
		if(hasStartedAllPlayers <= players.Length){
			return;
		}

		int playerNumber = 1;
		if(players[playerNumber].purchased){
			this.SelectedPlayer = playerNumber;
			Play();
		} else {
			BuyPlayer(playerNumber);
		}
	}

	void ChoosePlayer2(){
		hasStartedAllPlayers++;
		this.StopAllCoroutines();
		if(hasStartedAllPlayers <= players.Length){
			return;
		}

		int playerNumber = 2;
		if(players[playerNumber].purchased){
			this.SelectedPlayer = playerNumber;
			Play();
		} else {
			BuyPlayer(playerNumber);
		}
	}

	void ChoosePlayer3(){
		hasStartedAllPlayers++;
		this.StopAllCoroutines();
		if(hasStartedAllPlayers <= players.Length){
			return;
		}

		int playerNumber = 3;
		if(players[playerNumber].purchased){
			this.SelectedPlayer = playerNumber;
			Play();
		} else {
			BuyPlayer(playerNumber);
		}
	}
	
	private void UnselectPlayer (Player p)
	{
		p.playerCheckmark.transform.parent.GetComponent<UICheckbox>().isChecked = false;
		p.playerCheckmark.enabled = false;
		p.playerSprite.spriteName = p.unselectedSpriteName;
		p.playerName.color = unselectedColor;
		p.playerSprite.MakePixelPerfect();
	}

	private void SelectPlayer (Player p)
	{
		p.playerCheckmark.transform.parent.GetComponent<UICheckbox>().isChecked = true;
		p.playerCheckmark.enabled = true;
		p.playerSprite.spriteName = p.selectedSpriteName;
		p.playerSprite.MakePixelPerfect();
		p.playerName.color = selectedColor;
	}

	void Play ()
	{
		StartCoroutine(WaitToStart());
	}

	IEnumerator WaitToStart()
	{
		// WaitForSeconds uses scaled time, so this sequence stalls while a popup holds timeScale
		// at 0.
		yield return new WaitForSeconds(0.5f);
		manager.ChangeToLoading();
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel(this.gameSceneName);
	}


	void BuyPlayer(int index){
		currentBuyIndex = index;
		players[index].playerCheckmark.enabled = false;
		// index-1 maps the player number to playerItems; if the item is absent, the method stops
		// after hiding the checkmark.
		if (playerItems [index-1] == null) {
			return;
		}
		// Price is stored as a string and parsed here, and the balance decides which popup opens.
		if(Wallet.HasCoins(int.Parse(playerItems[index-1].Price))){
			string str = ("Do you want to buy this character for " + playerItems[index-1].Price + "?");
			Popup.ShowMessage("Confirms the purchase?",str,new List<Popup.Button>(){new Popup.Button("Confirm",ConfirmedBuyCharacter),new Popup.Button("Cancel",Canceled)});
			// Pauses the game until Confirm or Cancel runs a callback that sets timeScale back to
			// 1.
			Time.timeScale=0;
		}else{
			Popup.ShowMessage("Get More Notes",message,new List<Popup.Button>(){new Popup.Button("Confirm",ConfirmedBuyNotes),new Popup.Button("Cancel",Canceled)});
			Time.timeScale=0;
		}
	}

	void ConfirmedBuyCharacter(){
		Time.timeScale=1;
		// currentBuyIndex was set by BuyPlayer, and the player is restyled only when the store
		// reports success.
		Store.Status buyStatus = Store.BuyItem(playerItems[currentBuyIndex-1]);
		if(buyStatus == Store.Status.BuySuccesfull){
			SetPurchased(players[currentBuyIndex],currentBuyIndex);
		}
	}

	void ConfirmedBuyNotes(){
		Time.timeScale = 1;
		InAppItem coinPack = null;
		// If the pack or its handler is missing, status stays Error and the method returns without
		// buying.
		Item itemPack = Inventory.GetItem ("pack001");
		if(itemPack != null) coinPack = (InAppItem)itemPack.handler;

		Store.Status buyStatus = Store.Status.Error;
		if(coinPack != null) buyStatus = coinPack.Buy();
		
		if(buyStatus != Store.Status.BuySuccesfull){
			return;
		}
		//will try to buy the character again
		BuyPlayer(currentBuyIndex);
	}

	void Canceled(){
		Time.timeScale=1;
	}
}
