/*
 * Shows a floor piece only while FloorManager's current floor matches its own floor. On a floor
 * change it toggles itself if the parent is active. It also disables its PlatformInteraction once
 * the player's x has reached the platform's begin point. Enabling re-enables that interaction.
 */
using UnityEngine;

public class PlatformFloor : MonoBehaviour 
{
	public GameObject parent;
	public Platform.Floor floor;
	PlatformInteraction platformInteraction;
	PlatformPosition platformPosition;
	MovementMotor playerMotor;
	
	void Awake()
	{
		playerMotor = GameManager.Player.GetComponent<MovementMotor>();
		platformPosition = parent.GetComponent<PlatformPosition>();
		platformInteraction = GetComponent<PlatformInteraction>();
		FloorManager.OnFloorChanged += OnFloorChanged;
	}
	
	void OnDestroy()
	{
		FloorManager.OnFloorChanged -= OnFloorChanged;
	}
	
	void OnFloorChanged(Platform.Floor floor)
	{
		if (parent.active)
		{
			// An inactive parent leaves this piece's state untouched.
			gameObject.SetActiveRecursively(this.floor == floor);
		}
		
		if (platformInteraction)
		{
			if (playerMotor.cachedTransform.position.x >= platformPosition.WorldBegin().x)
			{
				platformInteraction.enabled = false;
			}
		}
	}
	
	void OnEnable()
	{
		// Enabling on the wrong floor deactivates the piece immediately.
		if (floor != FloorManager.CurrentFloor)
		{
			gameObject.SetActiveRecursively(false);
		}
		
		if (platformInteraction)
		{
			platformInteraction.enabled = true;
		}
	}
}
