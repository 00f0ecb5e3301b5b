/*
 * Builds and runs the store UI: every entry in Inventory.Items becomes a row spawned by one of
 * three factories, upgrades, consumables or coins, each alternating two prefabs and owning its
 * grid and scroll panel. The rows are destroyed and rebuilt on Start, on inventory updates and
 * after a successful purchase, and every grid is flagged to reposition each time. Tab handlers
 * track the selected category, and choosing an item opens a popup through the menu or in-game
 * content manager chosen in Awake by fromMenu. The coin label follows Wallet updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStoreManager : MonoBehaviour {
	
	[System.Serializable]
	public class StoreItemFactory
	{
		public GameObject oddPrefab;
		public GameObject evenPrefab;
		public Transform parent;
		public UIDraggablePanel panel;
		public UIGrid grid;
		
		/// <summary>
		/// Rows created so far; never reset, so the odd/even alternation carries over across
		/// rebuilds.
		/// </summary>
		private int count;
		
		public GameObject Create()
		{
			var g = Spawner.Spawn(GetPrefab(), Vector2.zero, Quaternion.identity, parent);
			// Scale and position are forced after spawning so each row starts from identity before
			// the grid lays it out.
			g.transform.localScale = Vector3.one;
			g.transform.localPosition = Vector3.zero;
			g.name = "Item";
			return g;
		}
		
		private GameObject GetPrefab()
		{
			// Post-increment: the first row (count 0) takes evenPrefab, the second oddPrefab, and
			// so on.
			return count++ % 2 != 0 ? oddPrefab : evenPrefab;
		}
	}
	
	public StoreItemFactory coinsItemFactory;
	public StoreItemFactory upgradableItemFactory;
	public StoreItemFactory consumableItemFactory;
	/// <summary>
	/// Held only so every grid can be flagged for repositioning together.
	/// </summary>
	private List<StoreItemFactory> factories;
	
	public UILabel tabLabel;
	public UILabel coinsLabel;
	public UICheckbox checkbox;

	public StorePopUpInfo popUp;
	public Item selectedItem;
	
	private List<GameObject> upgrades;
	private List<GameObject> consumables;
	private List<GameObject> coins;
	
	private Item.Category selectedTab;
	
	/// <summary>
	/// Read in Awake to pick the content manager, so it must be set before then.
	/// </summary>
	public bool fromMenu = false;
	private MenuContentManager menuContentManager;
	private GameContentManager gameContentManager;
	
	void Awake () {
		upgrades = new List<GameObject>();
		consumables = new List<GameObject>();
		coins = new List<GameObject>();
		
		factories = new List<StoreItemFactory>(){coinsItemFactory, upgradableItemFactory, consumableItemFactory};
		
		if (fromMenu) {
			menuContentManager = (MenuContentManager) FindObjectOfType(typeof(MenuContentManager));
		} else {
			gameContentManager = (GameContentManager) FindObjectOfType(typeof(GameContentManager));
		}
		
		// Handle events
		Inventory.OnItemsUpdated += OnItemsUpdated;
		Wallet.OnCoinsUpdated += UpdateCoins;
	}
	
	void OnDestroy() {
		Inventory.OnItemsUpdated -= OnItemsUpdated;
		Wallet.OnCoinsUpdated -= UpdateCoins;
	}
	
	void Start()
	{
		PopulateStore();
		factories.ForEach((StoreItemFactory f) => {
			f.grid.repositionNow = true;
		});
		selectedTab = Item.Category.Upgradable;
		UpdateCoins(Wallet.GetCurrentCoins());
	}
	
	void OnCameraChanged(GameObject go) {
		if (this.gameObject != go) {
			return;
		}
		ShowSecondScreen();
	}
	
	void ShowSecondScreen() {
		tabLabel.text = "UPGRADES";
		selectedTab = Item.Category.Upgradable;
		upgradableItemFactory.panel.ResetPosition();
	}
	
	void ShowThirdScreen() {
		tabLabel.text = "CONSUMABLES";
		selectedTab = Item.Category.Consumable;
		consumableItemFactory.panel.ResetPosition();
	}
	
	void ShowFourthScreen() {
		tabLabel.text = "COINS";
		selectedTab = Item.Category.Coins;
		coinsItemFactory.panel.ResetPosition();
	}
	
	void UpdateCoins(int coins) {
		coinsLabel.text = coins.ToString();
	}
	
	/// <summary>
	/// A null item clears the selection and opens nothing.
	/// </summary>
	public void ShowPopup(Item item) {
		selectedItem = item;
		if (selectedItem == null) {
			return;
		}
		popUp.Item = selectedItem;
		GetComponent<ContentStack>().ShowFirstScreenAccumulative();
		
		if (fromMenu) {
			menuContentManager.SetScreen("Popup", GetComponent<ContentStack>());	
		} else {
			gameContentManager.SetScreen("Popup", GetComponent<ContentStack>());
		}
	}
	
	/// <summary>
	/// Any status other than success goes to Back and closes the popup; on success the rows are
	/// rebuilt, the current tab handler is re-sent to reset its panel, and the grids are flagged
	/// again.
	/// </summary>
	void Buy() {
		var status = Store.BuyItem(selectedItem);
		if (status != Store.Status.BuySuccesfull) {
			SendMessage("Back");
			return;
		}
		
		PopulateStore();
		switch (selectedTab) {
		case Item.Category.Upgradable:
			SendMessage("ShowSecondScreen");
			break;
		case Item.Category.Consumable:
			SendMessage("ShowThirdScreen");
			break;
		case Item.Category.Coins:
			SendMessage("ShowFourthScreen");
			break;
		default:
			return;
		}
		
		factories.ForEach((StoreItemFactory f) => {
			f.grid.repositionNow = true;
		});
	}
	
	void Back() {
		selectedItem = null;
		if (fromMenu) {
			menuContentManager.SetScreen ("Store", null);
		} else {
			gameContentManager.SetScreen ("Store", null);
		}
	}
	
	public void ResetCheckbox() {
		checkbox.isChecked = true;
	}
	
	/// <summary>
	/// Destroys every spawned row through Spawner and empties the lists, so a rebuild starts from
	/// no rows.
	/// </summary>
	void Clear() {
		foreach (GameObject g in upgrades) {
			Spawner.Destroy(g);
		}
		foreach (GameObject g in consumables) {
			Spawner.Destroy(g);
		}
		foreach (GameObject g in coins) {
			Spawner.Destroy(g);
		}
		upgrades.Clear();
		consumables.Clear();
		coins.Clear();
	}
	
	void OnItemsUpdated() {
		PopulateStore();
	}
	
	void PopulateStore()
	{
		Clear();
		foreach (Item i in Inventory.Items) {
			CreateItem(i);
		}
		factories.ForEach((StoreItemFactory f) => {
			f.grid.repositionNow = true;
		});
	}
	
	/// <summary>
	/// Items of any other category get no row.
	/// </summary>
	void CreateItem(Item item) {
		switch(item.Type) {
		case Item.Category.Upgradable:
			CreateUpgradableItem(item);
			break;
		case Item.Category.Consumable:
			CreateConsumableItem(item);
			break;
		case Item.Category.Coins:
			CreateCoinsItem(item);
			break;
		default:
			return;
		}
	}
	
	/// <summary>
	/// If the item has a Handler child with an InAppItem, the row's currency object is destroyed;
	/// the row is left inactive.
	/// </summary>
	void CreateUpgradableItem(Item item) {
		GameObject g = upgradableItemFactory.Create();
		StoreUpgradeItemInfo storeItemInfo = g.GetComponent<StoreUpgradeItemInfo>();
		storeItemInfo.Store = this;
		storeItemInfo.Item = item;
		
		Transform child = item.transform.FindChild("Handler");
		
		if (child && child.GetComponent<InAppItem>()) {
			Spawner.Destroy(storeItemInfo.currency);
		}
		
		g.SetActiveRecursively(false);
		upgrades.Add(g);
	}
	
	/// <summary>
	/// Same steps as CreateUpgradableItem, for consumable rows.
	/// </summary>
	void CreateConsumableItem(Item item) {
		GameObject g = consumableItemFactory.Create();
		StoreConsumableItemInfo storeItemInfo = g.GetComponent<StoreConsumableItemInfo>();
		storeItemInfo.Store = this;
		storeItemInfo.Item = item;
		
		Transform child = item.transform.FindChild("Handler");
		
		if (child && child.GetComponent<InAppItem>()) {
			Spawner.Destroy(storeItemInfo.currency);
		}
		
		g.SetActiveRecursively(false);
		consumables.Add(g);
	}
	
	/// <summary>
	/// Same steps as CreateUpgradableItem, for coin rows.
	/// </summary>
	void CreateCoinsItem(Item item) {
		GameObject g = coinsItemFactory.Create();
		StoreCoinsItemInfo storeItemInfo = g.GetComponent<StoreCoinsItemInfo>();
		storeItemInfo.Store = this;
		storeItemInfo.Item = item;
		
		Transform child = item.transform.FindChild("Handler");
		
		if (child && child.GetComponent<InAppItem>()) {
			Spawner.Destroy(storeItemInfo.currency);
		}
		
		g.SetActiveRecursively(false);
		coins.Add(g);
	}
}
