/*
 * Adds scores[level] to the game score whenever a target-tagged collider enters; level is the
 * itemId item's upgrade level, or 0 without one.
 */
using UnityEngine;

public class ExtraNotesOnTrigger : MonoBehaviour
{
    public string targetTag;
    public string itemId;
    public int[] scores;

    void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.tag != targetTag)
        {
            return;
        }
        var item = Inventory.GetItem(itemId) as UpgradableItem;
        int level = item != null ? item.Level : 0;
        GameManager.AddToScore(scores[level]);
    }
}
