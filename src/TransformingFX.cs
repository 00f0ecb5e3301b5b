/*
 * Plays a short sequence with its own camera. Init enables it, OnEnable swaps the main camera root
 * for objectsRoot and freezes the player's MoveController, and Update scrolls the background and
 * eases the camera toward the player and then back. It then disables itself, so OnDisable restores
 * the normal setup.
 */
using System;
using UnityEngine;

public class TransformingFX : MonoBehaviour
{
	private static TransformingFX _instance;
	public GameObject mainCameraRoot;
	public GameObject objectsRoot;
	public MeshRenderer background;
	public MoveController moveController;
	public float time = 3f;
	public float backSpeed = 1f;
	public float cameraMoveSpeed;
	public Vector3 cameraToPlayerOffset;
	private Vector3 cameraStartPosition;
	private bool playerNear;
	private float currentTime;
	
	private static TransformingFX Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (TransformingFX)FindObjectOfType(typeof(TransformingFX));
			}
			return _instance;
		}
	}
	
	private void OnEnable()
	{
		playerNear = true;
		// currentTime counts down from time. With the default of 3, the camera approaches the
		// player for 2 seconds and returns during the final second.
		currentTime = time;
		mainCameraRoot.SetActiveRecursively(false);
		camera.enabled = true;
		objectsRoot.SetActiveRecursively(true);
		moveController.enabled = false;
		moveController.rigidbody.isKinematic = true;
		transform.position = mainCameraRoot.transform.position;
		cameraStartPosition = transform.position;
	}
	
	private void OnDisable()
	{
		if (mainCameraRoot)
		{
			mainCameraRoot.SetActiveRecursively(true);
		}
		if (objectsRoot)
		{
			objectsRoot.SetActiveRecursively(false);
		}
		if (camera)
		{
			camera.enabled = false;
		}
		if (moveController)
		{
			moveController.rigidbody.isKinematic = false;
			moveController.enabled = true;
		}
		CancelInvoke();
	}
	
	private void Update()
	{
		currentTime -= Time.deltaTime;
		Material material = background.renderer.material;
		Vector2 mainTextureOffset = material.mainTextureOffset;
		mainTextureOffset.x += backSpeed * Time.deltaTime;
		// Keeps the scroll offset within one unit as it grows.
		mainTextureOffset.x %= 1f;
		material.mainTextureOffset = mainTextureOffset;
		if (playerNear)
		{
			Vector3 target = moveController.transform.position + cameraToPlayerOffset;
			// Lerping from the current position by deltaTime times speed covers a fixed share of
			// the remaining gap each frame, so the camera slows as it nears the target.
			transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * cameraMoveSpeed);
			if (currentTime < 1f)
			{
				playerNear = false;
			}
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, cameraStartPosition, Time.deltaTime * cameraMoveSpeed);
		}
		if (currentTime < 0f)
		{
			enabled = false;
		}
	}
	
	public static void Init()
	{
		Instance.enabled = true;
	}
}
