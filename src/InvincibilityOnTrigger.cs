/*
 * Gives a target-tagged collider carrying a PowerUpsController invincibility for the time indexed
 * by the itemId item's upgrade level.
 */
using UnityEngine;

public class InvincibilityOnTrigger : MonoBehaviour
{
    public string targetTag;
    public string itemId;
    public float[] invincibilityTimes;

    void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.tag != targetTag)
        {
            return;
        }
		PowerUpsController powerups = other.GetComponent<PowerUpsController>();
		if(powerups)
        {
            var item = Inventory.GetItem(itemId) as UpgradableItem;
            // A missing or non-upgradable item counts as level 0, the first entry of
            // invincibilityTimes.
            int level = item != null ? item.Level : 0;
            powerups.Invincibility(invincibilityTimes[level]);
        }
    }
}
