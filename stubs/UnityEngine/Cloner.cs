// Part of the stand-in of the Unity engine: Instantiate. Copies a hierarchy with its components the way Unity
// serializes them (engine components whole, scripts by their public and [SerializeField] fields) and points
// references inside the hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return (T)original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CopyObjects(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			Engine.WakeAll(map.Values.OfType<Behaviour>());
			return (T)map[original];
		}

		private static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isActive = source.isActive };
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			if (parent != null)
			{
				parent.children.Add(t);
				typeof(Transform).GetField("parentTransform", Fields).SetValue(t, parent);
			}
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.go = copy;
				copy.components.Add(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform.children) CopyObjects(child.gameObject, t, map);
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type type = from.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (engineType || Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		private static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))
				&& !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Namespace == null)
			{
				object copy = Activator.CreateInstance(type, true);
				// Only public fields are copied here, so a private [SerializeField] field keeps
				// its constructor value, where Unity copies it.
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				}
				return copy;
			}
			// A Dictionary, a class without [Serializable] or a [Serializable] class inside a
			// namespace ends here, and the copy shares the original's object. A Unity clone
			// instead gets its own field initializer's value for the first two and a copy of the
			// third.
			return value;
		}
	}
}
