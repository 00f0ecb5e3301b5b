/*
 * Adds a fixed score whenever a collider with the target tag enters this trigger.
 */
using UnityEngine;

public class ScoreOnTrigger : MonoBehaviour
{
    public string targetTag;
    public int score;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != targetTag)
        {
            return;
        }
        GameManager.AddToScore(score);
    }
}
