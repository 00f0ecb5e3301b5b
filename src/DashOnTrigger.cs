/*
 * Makes a target-tagged collider that has a PowerUpsController dash, using the distance at the
 * index of the itemId inventory item's upgrade level.
 */
using UnityEngine;

public class DashOnTrigger : MonoBehaviour
{
    public string targetTag;
    public string itemId;
    public float[] distances;

    void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.tag != targetTag)
        {
            return;
        }
		PowerUpsController powerups = other.GetComponent<PowerUpsController>();
		if (powerups)
        {
            var item = Inventory.GetItem(itemId) as UpgradableItem;
            // A missing or non-upgradable item counts as level 0, so distances needs an entry for
            // every level from 0 up.
            int level = item != null ? item.Level : 0;
			powerups.Dash(distances[level]);
        }
    }
}
