/*
 * Decides at each game start whether a power-up should appear, based on how many recent run
 * distances the profile holds, and plays a camera zoom onto a player bone when one is collected.
 * Past the threshold, the power-up spawns at once at easyPosition. At exactly the threshold, the
 * median distance is stored for CanGivePowerUp to report, and GivePowerUp spawns the item and
 * clears that pending state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the headphone, then the boots, to players who have not collected them, based on how many
/// recent runs are recorded. It only acts in Normal (story) mode.
/// </summary>
public class PowerUpsGiver : MonoBehaviour
{
	[Serializable]
	public class Config
	{
		public CameraZoom cameraZoom;
		public string bonePath;
	}
	
	private static PowerUpsGiver instance;
	public PlayerMesh playerMesh;
	public Transform easyPosition;
	public PowerUpsGiver.Config headphone;
	public PowerUpsGiver.Config boots;
	public int gamesToGiveHeadphone = 3;
	public int gamesToGiveBoots = 6;
	/// <summary>
	/// A value of -1 means nothing is pending, which is what CanGivePowerUp tests for.
	/// </summary>
	private float distance = -1f;
	private Platform.InteractionObject type;
	
	private static PowerUpsGiver Instance
	{
		get
		{
			if (!instance)
			{
				instance = (PowerUpsGiver)FindObjectOfType(typeof(PowerUpsGiver));
			}
			if (!instance)
			{
				Debug.LogError("PowerUpsGiver not loaded");
			}
			return instance;
		}
	}
	
	private void Awake()
	{
		GameCycle.OnGameInit += OnGameInit;
		GameManager.OnHeadphoneCollected += OnHeadphoneCollected;
		GameManager.OnBootsCollected += OnBootsCollected;
	}
	
	private void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameManager.OnHeadphoneCollected -= OnHeadphoneCollected;
		GameManager.OnBootsCollected -= OnBootsCollected;
	}
	
	private void OnGameInit(GameMode gameMode)
	{
		// Cleared on every init, so a pending power-up never carries over into the next run or
		// into another mode.
		distance = -1f;
		if (GameMode.Normal != gameMode)
		{
			return;
		}
		if (!Profile.HeadphoneCollected)
		{
			if (Profile.LatestDistances.Count > gamesToGiveHeadphone)
			{
				GivePowerUpOnEasyPosition(Platform.InteractionObject.Headphone);
			}
			else if (Profile.LatestDistances.Count == gamesToGiveHeadphone)
			{
				type = Platform.InteractionObject.Headphone;
				distance = GetMedian(Profile.LatestDistances);
			}
		}
		else if (!Profile.BootsCollected)
		{
			if (Profile.LatestDistances.Count > gamesToGiveBoots)
			{
				GivePowerUpOnEasyPosition(Platform.InteractionObject.Boots);
			}
			else if (Profile.LatestDistances.Count == gamesToGiveBoots)
			{
				type = Platform.InteractionObject.Boots;
				distance = GetMedian(Profile.LatestDistances);
			}
		}
	}
	
	private void OnHeadphoneCollected()
	{
		headphone.cameraZoom.focus = playerMesh.GetBone(headphone.bonePath);
		// Enabling the zoom starts its OnEnable sequence with this bone as the focus.
		headphone.cameraZoom.enabled = true;
	}
	
	private void OnBootsCollected()
	{
		boots.cameraZoom.focus = playerMesh.GetBone(boots.bonePath);
		boots.cameraZoom.enabled = true;
	}
	
	private void GivePowerUpOnEasyPosition(Platform.InteractionObject type)
	{
		this.type = type;
		GivePowerUp(easyPosition.position);
	}
	
	private float GetMedian(List<int> values)
	{
		// Sorts the passed list in place. For example, 300, 100, 200 gives middle 1 and a median
		// of 200, while 100, 200, 300, 400 gives middle 2 and a median of (300 + 200) / 2 = 250.
		values.Sort();
		int middle = Mathf.FloorToInt(values.Count * 0.5f);
		return (values.Count % 2 != 0) ? values[middle] : ((values[middle] + values[middle - 1]) * 0.5f);
	}
	
	public static bool CanGivePowerUp(out float distance)
	{
		distance = Instance.distance;
		return Instance.distance != -1f;
	}
	
	public static void GivePowerUp(Vector3 position)
	{
		position.y += 15f;
		GameObject prefab = null;
		switch (Instance.type)
		{
		case Platform.InteractionObject.Headphone:
			prefab = PlatformObjectManager.GetPrefab(Platform.InteractionObject.Headphone);
			break;
		case Platform.InteractionObject.Boots:
			prefab = PlatformObjectManager.GetPrefab(Platform.InteractionObject.Boots);
			break;
		}
		Spawner.Spawn(prefab, position, prefab.transform.rotation, GameManager.Storage);
		// Resetting distance makes CanGivePowerUp return false until the next qualifying init.
		Instance.distance = -1f;
	}
}
