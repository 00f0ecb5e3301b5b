using UnityEngine;

/// <summary>
/// An item of the store. Its id is its game object name; subclasses keep what was bought in
/// PlayerPrefs under keys starting with that id.
/// </summary>
public class Item : MonoBehaviour {
	
	/// <summary>
	/// The store tab showing the item. Character has no tab (UIStoreManager gives it no row).
	/// </summary>
	public enum Category {
		Upgradable,
		Consumable,
		Coins,
		Character
	}
	
	public Category type;
	/// <summary>
	/// Price in notes, as text.
	/// </summary>
	public string price;
	
	public Category Type {
		get { return type; }
	}
	
	public string Price {
		get { return price; }
	}
	
	/// <summary>
	/// The component on the "Handler" child (an InAppItem for a pack paid with money), or null.
	/// </summary>
	public MonoBehaviour handler {
		get {
			Transform child = transform.FindChild("Handler");
			return child ? child.GetComponent<MonoBehaviour>() : null;
		}
	}
	
	/// <summary>
	/// Takes one purchase paid in notes. False, with nothing changed, when the item cannot be
	/// bought this way.
	/// </summary>
	public virtual bool Acquire() {
		return false;
	}
}
