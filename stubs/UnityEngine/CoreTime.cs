// Stand-in for the Unity engine's Time, Input, KeyCode and coroutine yield instructions; written from the game's calls.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Clock and key state move only when the host steps a frame, and deltaTime has no upper cap,
	/// unlike Unity, which limits it with maximumDeltaTime.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		internal static double now;
		public static float time => (float)now;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Routine }

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Wait wait;
		internal int frame;
		internal double at;
		internal Coroutine other;
		internal bool done;
	}
}
