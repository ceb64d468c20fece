// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and MonoBehaviour; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		[NonSerialized] internal bool destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject.name : objectName;
			set
			{
				if (this is Component c)
				{
					c.gameObject.name = value;
				}
				else
				{
					objectName = value;
				}
			}
		}

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
		public static void Destroy(Object obj) => Engine.Destroy(obj);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		internal bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			Attach(new Transform());
		}

		public int layer { get; set; }
		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal bool IsAsset
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.gameObject.asset)
					{
						return true;
					}
				}
				return false;
			}
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				Engine.Refresh(this);
			}
		}

		internal Component Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.Register(mb);
			}
			return c;
		}

		internal RectTransform UseRect()
		{
			Transform old = transform;
			if (old is RectTransform done)
			{
				return done;
			}
			RectTransform rect = new RectTransform { owner = this, parentT = old.parentT, localPos = old.localPos, localEuler = old.localEuler, scale = old.scale };
			rect.children.AddRange(old.children);
			foreach (Transform child in rect.children)
			{
				child.parentT = rect;
			}
			if (old.parentT != null)
			{
				old.parentT.children[old.parentT.children.IndexOf(old)] = rect;
			}
			components[0] = rect;
			return rect;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return type == typeof(RectTransform) ? UseRect() : transform;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.requiredComponent) == null)
				{
					AddComponent(require.requiredComponent);
				}
			}
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour mb)
			{
				Engine.Sync(mb);
			}
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (activeInHierarchy)
			{
				Component c = GetComponent(typeof(T));
				if (c != null)
				{
					return (T)(object)c;
				}
			}
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default;
		}

		/// <summary>
		/// Matches the exact name only, while Unity's GameObject.Find also accepts a
		/// slash-separated path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects)
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (c is MonoBehaviour mb && Engine.FindMessage(mb.GetType(), methodName) != null)
					{
						received = true;
						Engine.Send(mb, methodName, value);
					}
				}
			}
			if (!received)
			{
				Console.Error.WriteLine($"[engine] SendMessage {methodName} has no receiver on {name}");
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					if (this is MonoBehaviour mb)
					{
						Engine.Sync(mb);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, enabledState;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
	}
}
