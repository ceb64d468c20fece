// Stand-in for the Unity engine's plain parts (camera, canvas, animator, audio, particles, sprites, textures); written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float depth;
	}

	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	// No animation controller here: a trigger starts no state, and the current state lasts 0 s.
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
	}

	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying => playing;

		public void Play() => playing = true;

		public void Stop() => playing = false;
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) => floats[name] = value;

		public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Object
	{
		public readonly int width;
		public readonly int height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		// No screen is drawn here: the pixels stay blank, so reading and uploading have nothing to do.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	public class AudioClip : Object
	{
		float seconds;

		public float length => seconds;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, seconds = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		bool heard;
		bool wake;
		float end;
		float oneShotEnd = -1f;

		public bool isPlaying => playing && (loop || Time.unscaledTime < end) || Time.unscaledTime < oneShotEnd;

		// Play on awake waits for the first frame, so a clip set right after AddComponent is played.
		void OnEnable() => wake = playOnAwake;

		void OnDisable() => Stop();

		// The music line is printed when a frame finds the clip audible, so a mute set in the same frame counts.
		void Update()
		{
			if (wake)
			{
				wake = false;
				Play();
			}
			bool audible = playing && !mute && (loop || Time.unscaledTime < end);
			if (audible && !heard)
			{
				Console.WriteLine("[music] " + clip.name);
			}
			heard = audible;
		}

		public void Play()
		{
			if (clip != null)
			{
				playing = true;
				heard = wake = false;
				end = Time.unscaledTime + clip.length;
			}
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = -1f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				return;
			}
			oneShotEnd = Math.Max(oneShotEnd, Time.unscaledTime + clip.length);
			if (!mute)
			{
				Console.WriteLine("[sound] " + clip.name);
			}
		}
	}
}
