/*
 * Reports an obstacle as evaded once the player's x passes this obstacle's x plus distance, unless
 * the player touched its trigger first. check is armed in OnEnable and cleared by a player touch
 * or after the report, so each enable counts at most one evasion.
 */
using UnityEngine;

public class ObstacleEvade : MonoBehaviour 
{
	bool check;
	public float distance = 2f;

    private MovementMotor playerMotor;

	public Transform cachedTransform
	{
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = this.transform;
            }
            return _cachedTransform;
        }
	}

    private string playerTag = "Player";

    protected Transform _cachedTransform;

    void Awake()
    {
        // GameManager.Player must already be set when this Awake runs.
        playerMotor = GameManager.Player.GetComponent<MovementMotor>();
    }

	void OnEnable()
	{
		check = true;
	}
	
	void Update()
	{
		if (! check) return;
        if (playerMotor.cachedTransform.position.x < cachedTransform.position.x + distance)
        { 
            return; 
        }
		
        GameManager.ObstacleEvaded();
		
		check = false;
	}

	void OnTriggerEnter(Collider other) 
    {
        if (other.tag != playerTag)
        { 
            return; 
        }

		check = false;
	}
	
}
