/*
 * When a targetTag collider enters, reports the chosen power-up to GameManager and starts it on
 * that collider's PowerUpsController, which must be present.
 */
using UnityEngine;

public class PowerUpCollected : MonoBehaviour 
{
	public enum PowerUpName
	{
		Headphone,
		Boots
	}
	public PowerUpName powerUp;
	public string targetTag = "Player";

	void OnTriggerEnter(Collider other) 
	{
		if (!other.CompareTag(targetTag)) {	return; }
		switch (powerUp)
		{
        case PowerUpName.Headphone:
			GameManager.HeadphoneCollected();
			other.GetComponent<PowerUpsController>().Headphone();
			break;
        case PowerUpName.Boots:
			GameManager.BootsCollected();
			other.GetComponent<PowerUpsController>().Boots();
			break;
		}
	}
}
