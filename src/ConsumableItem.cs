using UnityEngine;

/// <summary>
/// Bought one at a time and used up.
/// </summary>
public class ConsumableItem : Item {
	
	/// <summary>
	/// How many the player holds; the Inspector value counts until a change is saved.
	/// </summary>
	public int quantity;
	
	public int Quantity {
		get { return quantity; }
	}
	
	protected void Awake() {
		quantity = PlayerPrefs.GetInt(name + ".Quantity", quantity);
	}
	
	public override bool Acquire() {
		quantity++;
		PlayerPrefs.SetInt(name + ".Quantity", quantity);
		return true;
	}
	
	public void Use() {
		if(quantity <= 0) {
			return;
		}
		quantity--;
		PlayerPrefs.SetInt(name + ".Quantity", quantity);
		Inventory.ItemsUpdated();
	}
}
