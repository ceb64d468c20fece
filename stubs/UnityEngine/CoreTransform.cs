// Stand-in for the Unity engine's Transform and RectTransform (2D hierarchy without rotation of children); written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Parenting is a plain list of children, and reparenting re-syncs the moved object's
	/// behaviours at once, so they may get Awake, OnEnable or OnDisable before the call returns.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Vector3 localEuler;
		internal Vector3 scale = Vector3.one;

		public Transform parent => parentT;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position, euler = eulerAngles;
			Engine.Unlist(parentT?.children, this);
			parentT = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				eulerAngles = euler;
			}
			Engine.Refresh(gameObject);
		}

		public Vector3 localPosition
		{
			get => localPos;
			set => localPos = value;
		}

		public Vector3 position
		{
			// World position adds up parent positions only and ignores parent scale and rotation,
			// unlike Unity, which applies both.
			get => parentT == null ? localPos : parentT.position + localPos;
			set => localPos = parentT == null ? value : value - parentT.position;
		}

		public Vector3 localScale
		{
			get => scale;
			set => scale = value;
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentT == null ? Vector3.one : parentT.lossyScale;
				return new Vector3(s.x * scale.x, s.y * scale.y, s.z * scale.z);
			}
		}

		public Vector3 localEulerAngles
		{
			get => Angles(localEuler);
			set => localEuler = value;
		}

		public Vector3 eulerAngles
		{
			get => Angles(parentT == null ? localEuler : parentT.eulerAngles + localEuler);
			set => localEuler = parentT == null ? value : value - parentT.eulerAngles;
		}

		static float Angle(float a) => (a % 360f + 360f) % 360f;
		static Vector3 Angles(Vector3 v) => new Vector3(Angle(v.x), Angle(v.y), Angle(v.z));
	}

	public sealed class RectTransform : Transform
	{
		Vector2 size = new Vector2(100f, 100f);
		Vector2 min = new Vector2(0.5f, 0.5f);
		Vector2 max = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get => new Vector2(localPos.x, localPos.y);
			set => localPos = new Vector3(value.x, value.y, localPos.z);
		}

		public Vector2 sizeDelta
		{
			get => size;
			set => size = value;
		}

		public Vector2 anchorMin
		{
			get => min;
			set => min = value;
		}

		public Vector2 anchorMax
		{
			get => max;
			set => max = value;
		}

		public Rect rect
		{
			get
			{
				float w = size.x, h = size.y;
				if (parent is RectTransform p)
				{
					Rect area = p.rect;
					w += area.width * (max.x - min.x);
					h += area.height * (max.y - min.y);
				}
				return new Rect(-w / 2f, -h / 2f, w, h);
			}
		}
	}
}
