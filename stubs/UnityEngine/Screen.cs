// Part of the stand-in of the Unity engine: the screen size in pixels (settable by the host).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
