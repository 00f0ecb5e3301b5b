/*
 * Builds the collectables screen. On Start it destroys earlier items, sorts every collectable, and
 * spawns one inactive entry per collectable from the factory for its category, using the acquired
 * or available prefab depending on completion. The tab methods set the tab title and reset that
 * tab's scrolling panel, and ShowFact hands a fact to the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class UICollectableManager : MonoBehaviour {
	[Serializable]
	public class ItemFactory
	{
		public Transform parent;
		public UIDraggablePanel panel;
		public UIGrid grid;
		public GameObject acquiredPrefab;
		public GameObject availablePrefab;

		/// <summary>
		/// Spawns under parent, then resets local scale to one and position to zero before Populate
		/// has the grid reposition it.
		/// </summary>
		public GameObject Create (bool completed)
		{
			GameObject result = Spawner.Spawn (completed ? acquiredPrefab : availablePrefab, Vector2.zero, Quaternion.identity, parent);
			result.transform.localScale = Vector3.one;
			result.transform.localPosition = Vector3.zero;
			result.name = "Item";
			return result;
		}
	}

	public ItemFactory factFactory;
	public ItemFactory pictureFactory;
	public ItemFactory soundtrackFactory;
	public ItemFactory wallpaperFactory;

	public UICheckbox checkbox;
	public UILabel tabLabel;

	public CollectablePopUpInfo popUp;

	private Dictionary<Collectable.Category, ItemFactory> factories;
	private List<GameObject> items;

	private Item.Category selectedTab;

	void Awake ()
	{
		items = new List<GameObject> ();
		// Keys are the four categories, so CreateItem throws KeyNotFoundException for any other
		// Type.
		factories = new Dictionary<Collectable.Category, ItemFactory> {
			{Collectable.Category.Fact, factFactory},
			{Collectable.Category.Picture, pictureFactory},
			{Collectable.Category.Soundtrack, soundtrackFactory},
			{Collectable.Category.Wallpaper, wallpaperFactory}
		};
	}

	void Start ()
	{
		Populate ();
	}

	void OnCameraChanged (GameObject go)
	{
		if (this.gameObject != go) {
			return;
		}
		ShowSecondScreen();
	}
	
	void ShowSecondScreen ()
	{
		tabLabel.text = "FOREVER FACTS";
		factFactory.panel.ResetPosition();
	}
	
	void ShowThirdScreen ()
	{
		tabLabel.text = "SICK PICS";
		pictureFactory.panel.ResetPosition();
	}
	
	void ShowFourthScreen ()
	{
		tabLabel.text = "FAST TRACKS";
		soundtrackFactory.panel.ResetPosition();
	}
	
	void ShowFifthScreen ()
	{
		tabLabel.text = "BANDSCAPES";
		wallpaperFactory.panel.ResetPosition();
	}

	public void ShowFact (FactCollectable collectable)
	{
		if(!collectable)	return;

		popUp.FactCollectable = collectable;
		// Sent to this object; DontRequireReceiver means no error is raised if nothing handles it.
		gameObject.SendMessage("ShowFirstScreenAccumulative", SendMessageOptions.DontRequireReceiver);
	}

	public void ResetCheckbox ()
	{
		checkbox.isChecked = true;
	}
	
	void Clear ()
	{
		foreach (GameObject item in items) {
			Spawner.Destroy(item);
		}
		items.Clear ();
	}

	void Populate ()
	{
		Clear ();
		List<Collectable> allCollectables = CollectableManager.AllCollectables;
		// OrderBy is stable, so sorting by length after sorting by id puts shorter ids first and
		// keeps ties in id order: c10, c2, c1 becomes c1, c2, c10.
		allCollectables = allCollectables.OrderBy(collectable => collectable.id).ToList();
		allCollectables = allCollectables.OrderBy(collectable => collectable.id.Length).ToList();
		
		foreach (Collectable collectable in allCollectables) {
			CreateItem(collectable);
		}

		// Flags every grid to lay out its new children.
		factories.Values.ToList().ForEach(f => f.grid.repositionNow = true);
	}

	void CreateItem (Collectable collectable)
	{
		GameObject o = factories [collectable.Type].Create (collectable.Completed);
		CollectableInfo info = o.GetComponent<CollectableInfo>();
		info.Manager = this;
		info.Collectable = collectable;
		// Each entry is created inactive and tracked in items so that Clear can destroy it.
		o.SetActiveRecursively (false);
		items.Add (o);
	}

	
}
