using System;
using UnityEngine;

/// <summary>
/// Takes over the view with its own camera while the transformation plays. The player is frozen and
/// the regular camera root is hidden. Everything is restored in OnDisable.
/// </summary>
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
		this.playerNear = true;
		// The countdown runs from time. The camera follows the player until less than 1 remains,
		// then eases back for the final second.
		this.currentTime = this.time;
		this.mainCameraRoot.SetActiveRecursively(false);
		camera.enabled = true;
		this.objectsRoot.SetActiveRecursively(true);
		this.moveController.enabled = false;
		// The rigidbody is made kinematic so physics does not move the frozen player.
		this.moveController.rigidbody.isKinematic = true;
		transform.position = this.mainCameraRoot.transform.position;
		this.cameraStartPosition = transform.position;
	}
	
	/// <summary>
	/// Each reference is checked because this can run during scene teardown, when those objects may
	/// already be destroyed.
	/// </summary>
	private void OnDisable()
	{
		if (this.mainCameraRoot)
		{
			this.mainCameraRoot.SetActiveRecursively(true);
		}
		if (this.objectsRoot)
		{
			this.objectsRoot.SetActiveRecursively(false);
		}
		if (camera)
		{
			camera.enabled = false;
		}
		if (this.moveController)
		{
			this.moveController.rigidbody.isKinematic = false;
			this.moveController.enabled = true;
		}
		CancelInvoke();
	}
	
	private void Update()
	{
		this.currentTime -= Time.deltaTime;
		Material material = this.background.renderer.material;
		Vector2 mainTextureOffset = material.mainTextureOffset;
		mainTextureOffset.x += this.backSpeed * Time.deltaTime;
		// Keeps the scroll offset within one unit for a positive backSpeed.
		mainTextureOffset.x %= 1f;
		material.mainTextureOffset = mainTextureOffset;
		if (this.playerNear)
		{
			Vector3 target = this.moveController.transform.position + this.cameraToPlayerOffset;
			// Lerping by deltaTime * speed moves a fraction of the remaining distance each frame,
			// which gives an easing approach rather than a fixed duration.
			transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * this.cameraMoveSpeed);
			if (this.currentTime < 1f)
			{
				this.playerNear = false;
			}
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, this.cameraStartPosition, Time.deltaTime * this.cameraMoveSpeed);
		}
		if (this.currentTime < 0f)
		{
			enabled = false;
		}
	}
	
	public static void Init()
	{
		Instance.enabled = true;
	}
}
