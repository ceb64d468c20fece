// Stand-in for the Unity engine's Instantiate: copies a hierarchy and its serialized fields, re-pointing references into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly object Skip = new object();

		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Throws for any other object, while Unity's Instantiate also copies assets such
				// as ScriptableObjects.
				throw new ArgumentException("Instantiate copies live game objects and components only");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Build(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component c)
				{
					CopyFields(c, pair.Value, map, 0);
				}
			}
			copy.transform.localPos = source.transform.position;
			copy.transform.localEuler = source.transform.eulerAngles;
			Refresh(copy);
			return (Object)map[original];
		}

		static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer, active = source.active };
			map[source] = copy;
			if (source.transform is RectTransform)
			{
				copy.UseRect();
			}
			foreach (Component c in source.components)
			{
				map[c] = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			if (parent != null)
			{
				copy.transform.parentT = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in source.transform.children)
			{
				Build(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsValueType && t.Assembly == typeof(Engine).Assembly);

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool Serializable(Type t) => t.IsArray || IsList(t)
			|| (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);

		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))))
					{
						continue;
					}
					object value = Copy(f.GetValue(source), f.FieldType, map, engine, depth);
					if (value != Skip)
					{
						f.SetValue(target, value);
					}
				}
			}
		}

		static object Copy(object value, Type type, Dictionary<object, object> map, bool engine, int depth)
		{
			if (Plain(type))
			{
				return value != null && map.TryGetValue(value, out object copy) ? copy : value;
			}
			bool stub = type.Assembly == typeof(Engine).Assembly;
			Type element = type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;
			if (!Serializable(type) || (element != null && !Serializable(element) && !Plain(element)))
			{
				return engine || stub ? value : Skip;
			}
			if (!type.IsValueType && (depth > 10 || (value == null && (engine || type.IsAbstract))))
			{
				return null;
			}
			if (element != null)
			{
				IList items = (IList)value ?? Array.CreateInstance(element, 0);
				IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++)
				{
					object item = Copy(items[i], element, map, engine, depth + 1);
					if (type.IsArray)
					{
						list[i] = item;
					}
					else
					{
						list.Add(item);
					}
				}
				return list;
			}
			Type actual = value?.GetType() ?? type;
			object result = actual.IsValueType || actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
				? RuntimeHelpers.GetUninitializedObject(actual) : Activator.CreateInstance(actual, true);
			if (value != null)
			{
				CopyFields(value, result, map, depth + 1);
			}
			return result;
		}
	}
}
