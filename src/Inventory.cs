using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store items of the scene: the Item components, each known by its game object name as id
/// ("player1", "pack001", ...).
/// </summary>
public static class Inventory {
	
	private static List<Item> items;
	
	public static event Action OnItemsUpdated;
	
	/// <summary>
	/// Found on first use, and found again when none were there yet or the scene holding them was
	/// unloaded.
	/// </summary>
	public static List<Item> Items {
		get {
			if(items == null || items.Count == 0 || items.Exists(i => !i)) {
				items = new List<Item>();
				foreach(Item item in UnityEngine.Object.FindObjectsOfType(typeof(Item))) {
					items.Add(item);
				}
			}
			return items;
		}
	}
	
	/// <summary>
	/// Null when the scene has no item with this id.
	/// </summary>
	public static Item GetItem(string id) {
		return Items.Find(i => i.name == id);
	}
	
	/// <summary>
	/// Called by the items and the store after an item changed.
	/// </summary>
	public static void ItemsUpdated() {
		if(OnItemsUpdated != null)
			OnItemsUpdated();
	}
}
