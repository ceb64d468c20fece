// Stand-in for the Unity engine's AnimationCurve and Keyframe (Hermite curve); written from the game's calls.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Curves are evaluated as cubic Hermite segments between keys sorted by time, and only Loop
	/// and PingPong wrap outside the key range while every other mode clamps to the end values.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public WrapMode preWrapMode;
		public WrapMode postWrapMode;

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			int n = keys.Length;
			if (n == 0)
			{
				return 0f;
			}
			float start = keys[0].time, end = keys[n - 1].time, span = end - start;
			if (span > 0f && (time < start || time > end))
			{
				WrapMode mode = time < start ? preWrapMode : postWrapMode;
				if (mode == WrapMode.Loop)
				{
					time = start + Repeat(time - start, span);
				}
				else if (mode == WrapMode.PingPong)
				{
					float t = Repeat(time - start, span * 2f);
					time = start + (t > span ? span * 2f - t : t);
				}
			}
			if (time <= start)
			{
				return keys[0].value;
			}
			if (time >= end)
			{
				return keys[n - 1].value;
			}
			int i = 1;
			while (keys[i].time < time)
			{
				i++;
			}
			Keyframe k0 = keys[i - 1], k1 = keys[i];
			float dt = k1.time - k0.time;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				return k0.value;
			}
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
				+ (3f * s2 - 2f * s3) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}

		static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
	}
}
