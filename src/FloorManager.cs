using System;
using UnityEngine;

/// <summary>
/// Tracks whether the player is on the street or in a building, and spaces out the elevators that
/// lead between the two.
/// </summary>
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
			if (FloorManager._instance == null)
			{
				FloorManager._instance = (FloorManager)UnityEngine.Object.FindObjectOfType(typeof(FloorManager));
			}
			return FloorManager._instance;
		}
	}
	
	public static Platform.Floor CurrentFloor
	{
		get
		{
			if (FloorManager.Instance == null)
			{
				return Platform.Floor.Street;
			}
			return FloorManager.Instance.floor;
		}
		private set
		{
			if (FloorManager.Instance == null)
			{
				return;
			}
			// Listeners are notified only on a real change. Setting the same floor again does
			// nothing.
			if (FloorManager.Instance.floor == value)
			{
				return;
			}
			FloorManager.Instance.floor = value;
			// Returning to the street restarts elevator spacing from the player's current x.
			if (FloorManager.Instance.floor == Platform.Floor.Street)
			{
				FloorManager.Instance.lastShowed = FloorManager.Instance.playerTransform.position.x;
			}
			
			if (FloorManager.OnFloorChanged != null)
			{
				FloorManager.OnFloorChanged(FloorManager.Instance.floor);
			}
		}
	}
	
	private void Awake()
	{
		GameCycle.OnGameReset += new Action(this.OnGameReset);
		FloorTransition.OnEnd += new Action(this.OnTransitionEnd);
	}
	
	private void Start()
	{
		// lastShowed is set directly here, because the setter may skip its own update when the
		// floor is already Street.
		this.lastShowed = GameManager.Player.transform.position.x;
		FloorManager.CurrentFloor = Platform.Floor.Street;
		this.playerTransform = GameManager.Player.transform;
	}
	
	private void OnDestroy()
	{
		GameCycle.OnGameReset -= new Action(this.OnGameReset);
		FloorTransition.OnEnd -= new Action(this.OnTransitionEnd);
	}
	
	private void OnGameReset()
	{
		// A reset reuses Start to go back to the street and restart elevator spacing.
		this.Start();
	}
	
	private void OnTransitionEnd()
	{
		// The floor only changes once the transition has finished, not when ToNext is called.
		FloorManager.CurrentFloor = FloorManager.Instance.nextFloor;
	}
	
	public static void ToNext()
	{
		FloorManager.Instance.nextFloor = ((FloorManager.CurrentFloor != Platform.Floor.Building) ? Platform.Floor.Building : Platform.Floor.Street);
		FloorTransition.StartTransition(FloorManager.Instance.nextFloor);
	}
	
	/// <summary>
	/// An elevator may show only on an empty activator, on the street, and at least
	/// ElevatorInterval along x from the last one shown.
	/// </summary>
	public static bool AllowedToShowElevator(ExtensionActivator activator)
	{
		return activator.IsEmpty && 
			FloorManager.CurrentFloor == Platform.Floor.Street && 
			activator.cachedTransform.position.x - FloorManager.Instance.lastShowed >= LevelManager.CurrentLevel.ElevatorInterval;
	}
	
	public static void ElevatorShowed(ExtensionActivator activator)
	{
		FloorManager.Instance.lastShowed = activator.cachedTransform.position.x;
	}
	
	/// <summary>
	/// Hides every other elevator in the platform queue once one is used.
	/// </summary>
	public static void ElevatorUsed(ExtensionActivator activatorUsed)
	{
		foreach (GameObject gameObject in PlatformManager.PlatformQueue)
		{
			ExtensionActivator componentInChildren = gameObject.GetComponentInChildren<ExtensionActivator>();
			if (!(componentInChildren == null) && !(componentInChildren == activatorUsed))
			{
				componentInChildren.ElevatorVisible(false);
			}
		}
	}
}
