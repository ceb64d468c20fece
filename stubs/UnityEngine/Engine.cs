// Stand-in for the Unity engine's player loop: the host drives frames, input and application events through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>
		/// The host calls Reset, builds objects and then calls Step once per frame. Each step
		/// starts behaviours queued by Sync, sends Update, resumes coroutines whose wait is over
		/// and runs due Invoke calls. It then sends trigger enters, resumes end-of-frame coroutines
		/// and finally destroys what Destroy queued. Enabling and disabling go through Sync, which
		/// Transform.SetParent reaches through Refresh. There is no FixedUpdate or LateUpdate,
		/// unlike Unity.
		/// </summary>
		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public int frame;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Invocation> invocations = new List<Invocation>();
		static List<Object> doomed = new List<Object>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static int frame;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		static partial void ResetData();
		static partial void ResetSocial();

		public static void Reset()
		{
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			pendingStart = new List<MonoBehaviour>();
			coroutines = new List<Coroutine>();
			invocations = new List<Invocation>();
			doomed = new List<Object>();
			touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			pressed = new HashSet<KeyCode>();
			keysDown = new HashSet<KeyCode>();
			frame = 0;
			Time.now = 0;
			Time.deltaTime = 0f;
			Time.unscaledTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			ResetData();
			ResetSocial();
		}

		public static IEnumerable<GameObject> Objects
		{
			get
			{
				List<GameObject> live = new List<GameObject>();
				foreach (GameObject go in objects)
				{
					if (!go.destroyed && !go.IsAsset)
					{
						live.Add(go);
					}
				}
				return live;
			}
		}

		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static GameObject CreatePrefab(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}

		public static void Press(KeyCode key) => pressed.Add(key);
		public static void Focus(bool on) => Broadcast("OnApplicationFocus", on);
		public static void Pause(bool on) => Broadcast("OnApplicationPause", on);
		public static void Quit() => Broadcast("OnApplicationQuit");

		static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.enabledState)
				{
					Send(mb, message, args);
				}
			}
		}

		public static void Step() => Step(1f / 60f);

		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.unscaledDeltaTime = seconds;
			Time.unscaledTime += seconds;
			keysDown = pressed;
			pressed = new HashSet<KeyCode>();
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] starting = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in starting)
				{
					if (!mb.started && mb.enabledState)
					{
						mb.started = true;
						Send(mb, "Start");
					}
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.enabledState)
				{
					Send(mb, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && (c.wait == Coroutine.Wait.Routine ? c.other.done
					: c.wait != Coroutine.Wait.EndOfFrame && frame > c.frame && (c.wait == Coroutine.Wait.Frame || Time.now + 1e-5 >= c.at)))
				{
					Resume(c);
				}
			}
			foreach (Invocation call in invocations.ToArray())
			{
				if (frame > call.frame && Time.now + 1e-5 >= call.at)
				{
					invocations.Remove(call);
					Send(call.owner, call.method);
				}
			}
			Triggers();
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.wait == Coroutine.Wait.EndOfFrame)
				{
					Resume(c);
				}
			}
			while (doomed.Count > 0)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o);
				}
			}
			keysDown = new HashSet<KeyCode>();
		}

		internal static void Register(GameObject go) => objects.Add(go);
		internal static void Register(MonoBehaviour mb) => behaviours.Add(mb);

		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.gameObject.IsAsset;

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					Sync(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void Sync(MonoBehaviour mb)
		{
			if (!mb.awoken && Live(mb))
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			bool on = mb.enabled && Live(mb);
			if (on && !mb.enabledState)
			{
				mb.enabledState = true;
				if (!mb.started)
				{
					pendingStart.Add(mb);
				}
				Send(mb, "OnEnable");
			}
			else if (!on && mb.enabledState)
			{
				mb.enabledState = false;
				Send(mb, "OnDisable");
			}
			if (!Live(mb))
			{
				StopCoroutines(mb, null);
			}
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (!messages.TryGetValue((type, name), out MethodInfo found))
			{
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name)
						{
							found = m;
							break;
						}
					}
				}
				messages[(type, name)] = found;
			}
			return found;
		}

		internal static void Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			int count = m == null ? -1 : m.GetParameters().Length;
			if (count == 0 || count == args.Length)
			{
				try
				{
					m.Invoke(mb, count == 0 ? null : args);
				}
				catch (TargetInvocationException e)
				{
					Console.Error.WriteLine($"[engine] {mb.GetType().Name}.{name}: {e.InnerException}");
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!Live(mb))
			{
				Console.Error.WriteLine($"[engine] coroutine not started: {mb.name} is inactive");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			bool more = false;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine($"[engine] coroutine of {c.owner.GetType().Name}: {e}");
			}
			if (c.done)
			{
				return;
			}
			if (!more)
			{
				End(c);
				foreach (Coroutine waiting in coroutines.ToArray())
				{
					if (!waiting.done && waiting.wait == Coroutine.Wait.Routine && waiting.other == c)
					{
						Resume(waiting);
					}
				}
				return;
			}
			object current = c.routine.Current;
			c.frame = frame;
			c.other = current as Coroutine;
			c.wait = current is WaitForSeconds ? Coroutine.Wait.Seconds
				: current is WaitForEndOfFrame ? Coroutine.Wait.EndOfFrame
				: c.other != null ? Coroutine.Wait.Routine : Coroutine.Wait.Frame;
			c.at = current is WaitForSeconds w ? Time.now + w.seconds : 0;
		}

		static void End(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == (object)mb && (routine == null || c.routine == routine))
				{
					End(c);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			invocations.Add(new Invocation { owner = mb, method = method, at = Time.now + delay, frame = frame });
		}

		/// <summary>
		/// Only enter messages are sent, and any two enabled boxes on different objects count
		/// regardless of layer, whereas Unity also sends stay and exit messages and needs a
		/// Rigidbody2D on one side.
		/// </summary>
		static void Triggers()
		{
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && go.activeInHierarchy && !go.IsAsset)
				{
					foreach (Component c in go.components)
					{
						if (c is BoxCollider2D box && box.enabled)
						{
							boxes.Add(box);
						}
					}
				}
			}
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					if (a.gameObject != b.gameObject && Overlap(a, b))
					{
						now.Add((a, b));
						if (!touching.Contains((a, b)))
						{
							entered.Add((a, b));
						}
					}
				}
			}
			touching = now;
			foreach ((BoxCollider2D a, BoxCollider2D b) in entered)
			{
				Tell(a, b);
				Tell(b, a);
			}
		}

		static void Tell(BoxCollider2D to, BoxCollider2D other)
		{
			if (to.gameObject.activeInHierarchy && !to.destroyed)
			{
				foreach (Component c in to.gameObject.components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						Send(mb, "OnTriggerEnter2D", other);
					}
				}
			}
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Rect ra = Box(a), rb = Box(b);
			return ra.x < rb.x + rb.width && rb.x < ra.x + ra.width && ra.y < rb.y + rb.height && rb.y < ra.y + ra.height;
		}

		/// <summary>
		/// Bounds ignore rotation, unlike Unity's colliders, which turn with the transform.
		/// </summary>
		static Rect Box(BoxCollider2D box)
		{
			Vector3 scale = box.transform.lossyScale, position = box.transform.position;
			float w = Math.Abs(box.size.x * scale.x), h = Math.Abs(box.size.y * scale.y);
			return new Rect(position.x + box.offset.x * scale.x - w / 2f, position.y + box.offset.y * scale.y - h / 2f, w, h);
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			if ((obj as GameObject ?? (obj as Component)?.gameObject)?.IsAsset == true)
			{
				Console.Error.WriteLine($"[engine] destroying the asset {obj.name} is not permitted");
				return;
			}
			doomed.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is Component component)
			{
				// A Transform is silently kept, whereas Unity refuses to destroy it with an error.
				if (component is Transform)
				{
					return;
				}
				if (component is MonoBehaviour mb)
				{
					Dispose(mb);
				}
				Unlist(component.gameObject.components, component);
				component.destroyed = true;
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour mb)
						{
							Dispose(mb);
						}
					}
				}
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					Unlist(objects, g);
					foreach (Component c in g.components)
					{
						c.destroyed = true;
					}
				}
				Unlist(go.transform.parentT?.children, go.transform);
				go.transform.parentT = null;
			}
		}

		static void Dispose(MonoBehaviour mb)
		{
			if (mb.enabledState)
			{
				mb.enabledState = false;
				Send(mb, "OnDisable");
			}
			if (mb.awoken)
			{
				Send(mb, "OnDestroy");
			}
			mb.destroyed = true;
			Unlist(behaviours, mb);
			Unlist(pendingStart, mb);
			StopCoroutines(mb, null);
			invocations.RemoveAll(call => call.owner == (object)mb);
		}

		internal static void Unlist<T>(List<T> list, T item) where T : class
		{
			int i = list == null ? -1 : list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0)
			{
				list.RemoveAt(i);
			}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, tree);
			}
		}
	}
}
