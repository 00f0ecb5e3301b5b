/*
 * Extends platforms through a target-tagged collider's PowerUpsController by the amount at the
 * itemId item's upgrade level, with level 0 when that item is missing or not upgradable.
 */
using UnityEngine;

public class PlatformExtensionBox : MonoBehaviour
{
    public string targetTag;
    public string itemId;
    public int[] amounts;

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
            int level = item != null ? item.Level : 0;
            powerups.PlatformExtension(amounts[level]);
        }
    }
}
