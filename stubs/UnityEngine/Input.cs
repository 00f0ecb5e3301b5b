// Part of the stand-in of the Unity engine: input. The host or a test sets what the player holds, clicks, touches
// and types; each Engine.Step makes it this frame's input, with the down/up edges against the frame before.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static readonly HashSet<string> held = new HashSet<string>();
		private static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();
		private static Vector3 pendingMouse;
		private static string pendingText = "";
		private static Touch[] pendingTouches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";
		public static Touch[] touches { get; private set; } = new Touch[0];

		private static void Hold(string name, bool down)
		{
			if (down) held.Add(name);
			else held.Remove(name);
		}

		public static void SetKey(KeyCode key, bool down) { Hold("key:" + key, down); }

		public static void SetButton(string buttonName, bool down) { Hold("button:" + buttonName, down); }

		/// <summary>Moves the mouse to a screen point (origin bottom-left) and holds or releases the left button.</summary>
		public static void SetMouse(Vector3 position, bool down)
		{
			pendingMouse = position;
			Hold("mouse:0", down);
		}

		/// <summary>Text typed before the next frame; it is that frame's inputString.</summary>
		public static void Type(string text) { pendingText += text; }

		/// <summary>The touches of the next frame only.</summary>
		public static void SetTouches(Touch[] frameTouches) { pendingTouches = frameTouches; }

		internal static void BeginFrame()
		{
			before = now;
			now = new HashSet<string>(held);
			mousePosition = pendingMouse;
			inputString = pendingText;
			pendingText = "";
			touches = pendingTouches;
			pendingTouches = new Touch[0];
		}

		internal static void Reset()
		{
			held.Clear();
			now = new HashSet<string>();
			before = new HashSet<string>();
			pendingText = inputString = "";
			pendingTouches = touches = new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return now.Contains("key:" + key); }

		public static bool GetButtonDown(string buttonName) { return now.Contains("button:" + buttonName) && !before.Contains("button:" + buttonName); }

		public static bool GetButtonUp(string buttonName) { return !now.Contains("button:" + buttonName) && before.Contains("button:" + buttonName); }

		public static bool GetMouseButtonDown(int button) { return now.Contains("mouse:" + button) && !before.Contains("mouse:" + button); }
	}
}
