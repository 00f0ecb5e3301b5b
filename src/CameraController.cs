/*
 * Switches among camera behaviours by name. SetController enables the listed behaviour whose name
 * matches and disables every other one. It uses the first CameraController found in the scene and
 * caches it on first use.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public enum ControllerName
	{
		Gameplay,
		Transition,
		Zoom,
	}

	[System.Serializable]
	public class Controller
	{
		public ControllerName name;
		public MonoBehaviour behaviour;
	}

	static CameraController _instance;
	static CameraController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (CameraController) FindObjectOfType(typeof(CameraController));
			}
			return _instance;
		}
	}

	public Controller[] controllers;
	
	public static void SetController(ControllerName controllerName)
	{
		foreach (Controller c in Instance.controllers)
		{
			c.behaviour.enabled = (c.name == controllerName);
		}
	}
}
