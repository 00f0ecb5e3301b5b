// Part of the stand-in of the Unity engine: finds a script's message methods by name, private ones too, and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			cache[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the method with the value when it takes one; an exception is logged, as Unity does.</summary>
		internal static object Call(object target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
			{
				Debug.LogError(target.GetType().Name + " has no method " + name);
				return null;
			}
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type p = parameters[0].ParameterType;
				args = new[] { value == null && p.IsValueType ? Activator.CreateInstance(p) : value };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Engine.Report(e.InnerException);
				return null;
			}
		}

		/// <summary>Sends the message if the target has it; a coroutine it returns is started.</summary>
		internal static bool Send(object target, string name, object value)
		{
			if (Find(target.GetType(), name) == null) return false;
			object result = Call(target, name, value);
			if (result is IEnumerator routine && target is MonoBehaviour behaviour) behaviour.StartCoroutine(routine);
			return true;
		}
	}
}
