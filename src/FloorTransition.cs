using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a change of floor with the TransformingFX on this object: OnBegin, the effect, then OnEnd
/// once it has played, when FloorManager switches the floor.
/// </summary>
public class FloorTransition : MonoBehaviour
{
	private static FloorTransition _instance;
	public static event Action OnBegin;
	public static event Action OnEnd;

	private TransformingFX fx;
	private bool playing;

	private static FloorTransition Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (FloorTransition)FindObjectOfType(typeof(FloorTransition));
			}
			return _instance;
		}
	}

	private void Awake()
	{
		fx = GetComponent<TransformingFX>();
	}

	/// <summary>
	/// The floor itself is FloorManager's to set. A call while a transition plays is ignored, since
	/// Health asks again every frame the player stays below the minimum height.
	/// </summary>
	public static void StartTransition(Platform.Floor floor)
	{
		if (Instance.playing)
		{
			return;
		}
		Instance.StartCoroutine(Instance.Play());
	}

	private IEnumerator Play()
	{
		playing = true;
		if (OnBegin != null)
		{
			OnBegin();
		}
		// A fall out of the building is not a death: the player is put back on the current
		// platform, or on the next one when the fall was past its end, while the effect hides the move.
		Transform player = GameManager.Player.transform;
		if (player.position.y < GameManager.MinHeight)
		{
			LinkedListNode<GameObject> roof = PlatformManager.PlatformQueue.Find(PlatformManager.CurrentPlatform);
			if (roof.Next != null && player.position.x > roof.Value.GetComponent<PlatformPosition>().WorldEnd().x)
			{
				roof = roof.Next;
			}
			player.rigidbody.velocity = Vector3.zero;
			player.position = roof.Value.GetComponent<PlatformPosition>().ReSpawnPosition();
		}
		TransformingFX.Init();
		// The effect turns itself off when its time is up.
		while (fx.enabled)
		{
			yield return null;
		}
		playing = false;
		if (OnEnd != null)
		{
			OnEnd();
		}
	}
}
