// Stand-in for the Unity engine's UnityEvent and UnityAction (runtime and serialized listeners); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	/// <summary>
	/// Invoke first calls the stored persistent listeners, which are found by method name on the
	/// target's type and get the arguments only when the parameter counts match. It then calls the
	/// runtime listeners in the order they were added.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

		internal void AddPersistent(Delegate call)
		{
			if (!(call.Target is Object target))
			{
				throw new ArgumentException("a persistent listener must be a method of a UnityEngine.Object");
			}
			persistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
		}

		internal void InvokePersistent(params object[] args)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				if (call.target == null)
				{
					continue;
				}
				MethodInfo method = Find(call.target.GetType(), call.methodName, args);
				if (method != null)
				{
					try
					{
						method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
		}

		static MethodInfo Find(Type type, string name, object[] args)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MethodInfo none = null;
			for (; type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
				{
					if (method.Name != name)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 0)
					{
						none ??= method;
					}
					else if (parameters.Length == args.Length)
					{
						return method;
					}
				}
			}
			return none;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void AddPersistentListener(UnityAction call) => AddPersistent(call);
		public void Invoke()
		{
			InvokePersistent();
			foreach (UnityAction call in calls.ToArray())
			{
				call();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
		public void AddPersistentListener(UnityAction<T0> call) => AddPersistent(call);
		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (UnityAction<T0> call in calls.ToArray())
			{
				call(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => calls.Remove(call);
		public void AddPersistentListener(UnityAction<T0, T1> call) => AddPersistent(call);
		public void Invoke(T0 arg0, T1 arg1)
		{
			InvokePersistent(arg0, arg1);
			foreach (UnityAction<T0, T1> call in calls.ToArray())
			{
				call(arg0, arg1);
			}
		}
	}
}
