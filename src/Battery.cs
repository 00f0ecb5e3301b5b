/*
 * When a collider tagged targetTag that carries a Charge enters, passes amount to its OnCharge,
 * raises OnBatteryCollected for listeners, then reports the pickup to GameManager.
 */
using UnityEngine;

public class Battery : MonoBehaviour
{
	public event System.Action OnBatteryCollected;

	public string targetTag;
	public float amount;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag != targetTag)
        {
            return;
        }

		Charge battery = other.gameObject.GetComponent<Charge>();
	
		if (!battery)
        { 
            return; 
        }
		
        battery.OnCharge(amount);
		
        if(OnBatteryCollected != null)
        {
			OnBatteryCollected();
        }
		
        GameManager.BatteryCollected();
	}
}
