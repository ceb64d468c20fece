// Stand-in for StrangeIoC's context, context view and view (no framework here); written from the game's calls.
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.api
{
	public interface IContext
	{
		void Start();
	}
}

namespace strange.extensions.context.impl
{
	public class ContextView : MonoBehaviour
	{
		public IContext context { get; set; }
	}

	public class MVCSContext : IContext
	{
		static readonly List<MVCSContext> contexts = new List<MVCSContext>();
		static readonly List<View> waiting = new List<View>();

		readonly InjectionBinder binder = new InjectionBinder();
		readonly MonoBehaviour contextView;
		bool started;

		public IInjectionBinder injectionBinder => binder;

		/// <summary>
		/// autoStartup is ignored here, so nothing happens until Start is called, while StrangeIoC
		/// starts the context itself when autoStartup is true.
		/// </summary>
		public MVCSContext(MonoBehaviour view, bool autoStartup)
		{
			contextView = view;
			contexts.Add(this);
		}

		protected virtual void mapBindings() {}

		/// <summary>Maps the bindings, injects the context view, then every view that registered before.</summary>
		public virtual void Start()
		{
			mapBindings();
			started = true;
			binder.Inject(contextView);
			List<View> mine = waiting.FindAll(v => v != null && Of(v) == this);
			waiting.RemoveAll(v => v == null || mine.Contains(v));
			foreach (View view in mine)
				binder.Inject(view);
		}

		static MVCSContext Of(View view)
		{
			for (Transform t = view.transform; t != null; t = t.parent)
			{
				ContextView cv = t.GetComponent<ContextView>();
				if (cv != null)
					return cv.context as MVCSContext;
			}
			return contexts.Count > 0 ? contexts[0] : null;
		}

		internal static void Register(View view)
		{
			MVCSContext context = Of(view);
			if (context != null && context.started)
				context.binder.Inject(view);
			else
				waiting.Add(view);
		}

		internal static void Reset()
		{
			contexts.Clear();
			waiting.Clear();
		}
	}
}

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour
	{
		[System.NonSerialized] bool registered;

		void Awake() { Register(); }

		void Start() { Register(); }

		void Register()
		{
			if (!registered)
			{
				registered = true;
				strange.extensions.context.impl.MVCSContext.Register(this);
			}
		}
	}
}
