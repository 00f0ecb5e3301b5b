/*
 * Tracks whether the player is on the street or in a building, and spaces out where elevators may
 * appear. ToNext picks the other floor and starts a FloorTransition. The floor only changes when
 * that transition's end event fires, and OnFloorChanged announces the change. The x position of
 * the last return to the street, or of the last shown elevator, sets the spacing for the next
 * elevator.
 */
using System;
using UnityEngine;

public class FloorManager : MonoBehaviour
{
	private static FloorManager _instance;
	private Platform.Floor floor;
	private Platform.Floor nextFloor;
	public static event Action<Platform.Floor> OnFloorChanged;
	
	private float lastShowed;
	private Transform playerTransform;
	
	private static FloorManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (FloorManager)FindObjectOfType(typeof(FloorManager));
			}
			return _instance;
		}
	}
	
	public static Platform.Floor CurrentFloor
	{
		get
		{
			if (Instance == null)
			{
				return Platform.Floor.Street;
			}
			return Instance.floor;
		}
		private set
		{
			if (Instance == null)
			{
				return;
			}
			// Setting the same floor again does nothing, so listeners only hear about real
			// changes.
			if (Instance.floor == value)
			{
				return;
			}
			Instance.floor = value;
			if (Instance.floor == Platform.Floor.Street)
			{
				// Coming back to the street restarts elevator spacing from the player's current x.
				Instance.lastShowed = Instance.playerTransform.position.x;
			}
			
			if (OnFloorChanged != null)
			{
				OnFloorChanged(Instance.floor);
			}
		}
	}
	
	private void Awake()
	{
		GameCycle.OnGameReset += OnGameReset;
		FloorTransition.OnEnd += OnTransitionEnd;
	}
	
	private void Start()
	{
		lastShowed = GameManager.Player.transform.position.x;
		CurrentFloor = Platform.Floor.Street;
		playerTransform = GameManager.Player.transform;
	}
	
	private void OnDestroy()
	{
		GameCycle.OnGameReset -= OnGameReset;
		FloorTransition.OnEnd -= OnTransitionEnd;
	}
	
	private void OnGameReset()
	{
		Start();
	}
	
	private void OnTransitionEnd()
	{
		CurrentFloor = Instance.nextFloor;
	}
	
	public static void ToNext()
	{
		// Any floor other than Building leads to Building, and Building leads back to Street.
		Instance.nextFloor = ((CurrentFloor != Platform.Floor.Building) ? Platform.Floor.Building : Platform.Floor.Street);
		FloorTransition.StartTransition(Instance.nextFloor);
	}
	
	public static bool AllowedToShowElevator(ExtensionActivator activator)
	{
		// Example: with lastShowed at 100 and ElevatorInterval at 50, an empty activator on the
		// street qualifies at x 150 or beyond.
		return activator.IsEmpty && 
			CurrentFloor == Platform.Floor.Street && 
			activator.cachedTransform.position.x - Instance.lastShowed >= LevelManager.CurrentLevel.ElevatorInterval;
	}
	
	public static void ElevatorShowed(ExtensionActivator activator)
	{
		Instance.lastShowed = activator.cachedTransform.position.x;
	}
	
	public static void ElevatorUsed(ExtensionActivator activatorUsed)
	{
		// Calls ElevatorVisible(false) on every queued platform's activator except the one that
		// was used.
		foreach (GameObject platform in PlatformManager.PlatformQueue)
		{
			ExtensionActivator activator = platform.GetComponentInChildren<ExtensionActivator>();
			if (activator != null && activator != activatorUsed)
			{
				activator.ElevatorVisible(false);
			}
		}
	}
}
