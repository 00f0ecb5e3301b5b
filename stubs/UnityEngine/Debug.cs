// Part of the stand-in of the Unity engine: the console log (printed to standard output / error).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}
