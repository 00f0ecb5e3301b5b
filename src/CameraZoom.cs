/*
 * Runs a timed camera close-up. While enabled, it overrides Time.timeScale and GameplayCamera,
 * eases the camera to the focus plus offset, holds there, then eases back to its starting
 * player-relative spot and disables itself. OnEnable snapshots the start state, LateUpdate drives
 * the phases, and OnDisable hands control back.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
	public Camera cameraUsed;
	public Transform focus;
	public Vector3 offset;
	public float timeScale;
	public float timeToZoomIn = 2f;
	public float timeToZoomOut = 2f;
	public float timeInZoom = 2f;
	private float startTime;
	private Vector3 startPosition;
	private Vector3 startOffset;
	private bool zoomOnPlayer;
	private float currentTime;
	private Transform cameraTransform;
	private Transform playerTransform;
	
	private void Awake()
	{
		cameraTransform = cameraUsed.transform;
	}
	
	private void OnEnable()
	{
		playerTransform = GameManager.Player.transform;
		Time.timeScale = timeScale;
		// The offset is kept relative to the player, so the return leg and OnDisable land on the
		// same framing even after the player has moved.
		startOffset = cameraTransform.position - playerTransform.position;
		GameplayCamera.Instance.enabled = false;
		startTime = Time.realtimeSinceStartup;
		startPosition = cameraTransform.position;
		currentTime = 0f;
		zoomOnPlayer = true;
	}
	
	private void OnDisable()
	{
		// The zoom's time scale goes back to normal, unless something else (a pause, an info
		// screen) has set its own since.
		if (Time.timeScale == timeScale)
		{
			Time.timeScale = 1f;
		}
		if (GameplayCamera.Instance)
		{
			GameplayCamera.Instance.enabled = true;
		}
		if (cameraTransform)
		{
			cameraTransform.position = playerTransform.position + startOffset;
		}
	}
	
	private void LateUpdate()
	{
		currentTime += InvokeHelper.DeltaTime;
		Vector3 position;
		if (zoomOnPlayer)
		{
			position = Vector3.Lerp(startPosition, focus.position + offset, (InvokeHelper.TotalTime - startTime) / timeToZoomIn);
			// Lerp clamps its factor, so once the move-in factor reaches 1 the camera rests on the
			// focus until currentTime passes timeToZoomIn plus timeInZoom. With the default 2 and
			// 2, the return leg starts after 4 and the component disables after 6.
			if (currentTime > timeToZoomIn + timeInZoom)
			{
				zoomOnPlayer = false;
				startPosition = cameraTransform.position;
				startTime = Time.realtimeSinceStartup;
			}
		}
		else
		{
			position = Vector3.Lerp(startPosition, playerTransform.position + startOffset, (InvokeHelper.TotalTime - startTime) / timeToZoomOut);
		}
		cameraTransform.position = position;
		if (currentTime > timeToZoomIn + timeToZoomOut + timeInZoom)
		{
			enabled = false;
		}
	}
}
