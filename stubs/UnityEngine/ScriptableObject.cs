// Part of the stand-in of the Unity engine: data objects that live outside any GameObject.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = (T)Activator.CreateInstance(typeof(T), true);
			instance.name = typeof(T).Name;
			Messages.Send(instance, "Awake", null);
			Messages.Send(instance, "OnEnable", null);
			return instance;
		}
	}
}
