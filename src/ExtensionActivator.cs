/*
 * Decides, each time its platform is created, whether to show an elevator or a platform extension,
 * and never both. FloorManager is asked about the elevator first, and the extension is considered
 * only when no elevator is shown. Showing either one clears IsEmpty and reports the display to
 * FloorManager or PlatformExtension.
 */
using UnityEngine;

public class ExtensionActivator : MonoBehaviour
{
	public PlatformPosition platformPosition;
	public GameObject extension;
	public GameObject elevator;
	
	Transform _cachedTransform;
	public Transform cachedTransform { get { return (_cachedTransform) ? _cachedTransform : _cachedTransform = transform; } }
	
	bool isEmpty = true;
	public bool IsEmpty { get { return isEmpty; } }
	
	void Awake()
	{
		platformPosition.OnCreated += OnCreated;
	}
	
	void OnDestroy()
	{
		platformPosition.OnCreated -= OnCreated;
	}
	
	public void OnCreated()
	{
		// Reset before the visibility calls, so the slot stays empty if neither object is shown.
		isEmpty = true;
		
		bool elevatorVisible = FloorManager.AllowedToShowElevator(this);
		bool extensionVisible = !elevatorVisible && PlatformExtension.AllowedToShow();

		ElevatorVisible(elevatorVisible);
		ExtensionVisible(extensionVisible);
	}
	
	public void ExtensionVisible(bool visible)
	{
		extension.SetActiveRecursively(visible);
		if (visible)
		{
			isEmpty = false;
			PlatformExtension.PlatformShown();
		}
	}
	
	public void ElevatorVisible(bool visible)
	{
		elevator.SetActiveRecursively(visible);
		if (visible)
		{
			isEmpty = false;
			FloorManager.ElevatorShowed(this);
		}
	}
}
