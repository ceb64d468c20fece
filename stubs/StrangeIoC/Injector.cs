// Stand-in for StrangeIoC's injection attributes, binder and bindings (no framework here); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

/// <summary>
/// Takes no name, unlike the StrangeIoC attribute, which can name the binding to inject.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute {}

[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute {}

namespace strange.extensions.injector.api
{
	public interface IInjectionBinder
	{
		IInjectionBinding Bind<T>();
		T GetInstance<T>();
	}

	public interface IInjectionBinding
	{
		IInjectionBinding Bind<T>();
		IInjectionBinding To<T>();
		IInjectionBinding ToSingleton();
		IInjectionBinding ToValue(object value);
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		readonly InjectionBinder binder;
		internal Type type;
		internal bool singleton;
		internal object value;

		internal InjectionBinding(InjectionBinder binder) { this.binder = binder; }

		public IInjectionBinding Bind<T>()
		{
			binder.map[typeof(T)] = this;
			type ??= typeof(T);
			return this;
		}

		public IInjectionBinding To<T>() { type = typeof(T); return this; }

		public IInjectionBinding ToSingleton() { singleton = true; return this; }

		public IInjectionBinding ToValue(object value)
		{
			this.value = value;
			singleton = true;
			return this;
		}
	}

	public class InjectionBinder : IInjectionBinder
	{
		internal readonly Dictionary<Type, InjectionBinding> map = new Dictionary<Type, InjectionBinding>();
		readonly HashSet<object> injected = new HashSet<object>(ReferenceEqualityComparer.Instance);

		public IInjectionBinding Bind<T>() { return new InjectionBinding(this).Bind<T>(); }

		public T GetInstance<T>() { return (T)Get(typeof(T), "GetInstance"); }

		object Get(Type key, string target)
		{
			// An unbound type throws InvalidOperationException here, where StrangeIoC throws its
			// own InjectionException.
			if (!map.TryGetValue(key, out InjectionBinding b))
				throw new InvalidOperationException($"Cannot inject {target}: nothing is bound to {key.FullName}");
			if (b.value != null)
			{
				Inject(b.value);
				return b.value;
			}
			if (b.type.IsAbstract)
				throw new InvalidOperationException($"Cannot inject {target}: {key.FullName} is bound to no concrete type");
			object o = Activator.CreateInstance(b.type);
			if (b.singleton)
				b.value = o;
			Inject(o);
			return o;
		}

		/// <summary>Sets every [Inject] property (base classes first), then calls the [PostConstruct] methods; once per object.</summary>
		public void Inject(object o)
		{
			if (!injected.Add(o))
				return;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			List<Type> types = new List<Type>();
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				types.Insert(0, t);
			foreach (Type t in types)
				foreach (PropertyInfo p in t.GetProperties(flags))
					if (p.IsDefined(typeof(InjectAttribute), false))
						p.SetValue(o, Get(p.PropertyType, t.Name + "." + p.Name));
			HashSet<MethodInfo> called = new HashSet<MethodInfo>();
			foreach (Type t in types)
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.IsDefined(typeof(PostConstructAttribute), false) && called.Add(m.GetBaseDefinition()))
						m.Invoke(o, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
