// Part of the stand-in of the Unity engine: Resources.Load. There are no assets here, so a load gives a blank
// placeholder named after its path: a texture, or a font where a font is asked for.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Texture2D));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object placeholder;
			if (systemTypeInstance == typeof(Font)) placeholder = new Font();
			else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D))) placeholder = new Texture2D(1, 1);
			else return null;
			placeholder.name = path;
			return placeholder;
		}
	}
}
