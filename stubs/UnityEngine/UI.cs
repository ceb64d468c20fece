// Stand-in for the Unity engine's UI parts (UnityEngine.UI: Text, Image, ScrollRect, CanvasScaler, GraphicRaycaster); written from the game's calls.
using System;

namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
	}

	public class GraphicRaycaster : MonoBehaviour
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	[RequireComponent(typeof(RectTransform))]
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		Material own;

		public RectTransform rectTransform => (RectTransform)transform;

		public Material material
		{
			get => own ??= new Material { name = "Default UI Material" };
			set => own = value;
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;

		// Content and view bounds are compared in world x, as the engine compares them in view space.
		public float horizontalNormalizedPosition
		{
			get
			{
				GetBounds(out float viewMin, out float hidden, out float contentMin);
				if (hidden <= 0f)
				{
					return viewMin > contentMin ? 1f : 0f;
				}
				return (viewMin - contentMin) / hidden;
			}
			set
			{
				GetBounds(out float viewMin, out float hidden, out float contentMin);
				if (hidden > 0f)
				{
					content.anchoredPosition += new Vector2(viewMin - value * hidden - contentMin, 0f);
				}
			}
		}

		public void StopMovement() => velocity = Vector2.zero;

		void GetBounds(out float viewMin, out float hidden, out float contentMin)
		{
			RectTransform view = (RectTransform)transform;
			viewMin = view.position.x + view.rect.xMin;
			contentMin = content.position.x + content.rect.xMin;
			hidden = content.rect.width - view.rect.width;
		}

		// Inertia: the velocity decays by the engine's default deceleration rate and moves the content.
		void Update()
		{
			if (content == null || velocity.x == 0f && velocity.y == 0f)
			{
				return;
			}
			float dt = Time.unscaledDeltaTime;
			velocity *= (float)Math.Pow(0.135, dt);
			velocity = new Vector2(Math.Abs(velocity.x) < 1f ? 0f : velocity.x, Math.Abs(velocity.y) < 1f ? 0f : velocity.y);
			content.anchoredPosition += velocity * dt;
			// Inertia ends at the content's bounds, where the engine's movement types hold it.
			float position = horizontalNormalizedPosition;
			if (position < 0f || position > 1f)
			{
				horizontalNormalizedPosition = Mathf.Clamp01(position);
				velocity = new Vector2(0f, velocity.y);
			}
		}
	}
}
