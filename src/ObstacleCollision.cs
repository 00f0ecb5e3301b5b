using UnityEngine;

public class ObstacleCollision : MonoBehaviour 
{
	public event System.Action OnObstacleBroken;
	
	public string targetTag;

    void OnEnable()
    {
        // Turned back on because a hit switches it off.
        collider.enabled = true;
    }

	void OnTriggerEnter(Collider other)
	{
        string tag = other.gameObject.tag;
        // Switched off before anything else so a second trigger cannot count the same obstacle
        // twice; back on when what touched it is neither the target nor a player.
        collider.enabled = false;
		if (tag == targetTag)
        {
            Destroy(tag);
		}
        else
        {
            Health health = other.GetComponent<Health>();
            if (!health) {
                collider.enabled = true;
                return ;
            }
            // An invincible player breaks the obstacle rather than taking the hit.
            if (health.Invincible)
                Destroy(tag);
            else
                health.OnHit();
        } 
	}

    void Destroy(string tag)
    {
        if(OnObstacleBroken != null)
        {
            OnObstacleBroken();
        }
        GameManager.ObstacleBroken(tag);
        Spawner.Destroy(gameObject);
    }
}
