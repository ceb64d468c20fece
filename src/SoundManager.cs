/*
 * Applies sound settings to a pool of audio sources and plays queued clips. Settings are pushed
 * once at construction, since the events only report later changes.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class SoundManager : View
{
	[SerializeField]
	AudioSource[] sources;

	[Inject]
	public ISoundData SoundData { get; set; }

	[Inject]
	public ISoundListener SoundListener { get; set; }

	[PostConstruct]
	public void PostConstruct()
	{
		Load();

		Listen();
	}

	void Load()
	{
		float volume = SoundData.GetVolume();
		bool mute = SoundData.GetMute();

		SetVolume(volume);
		SetMute(mute);
	}

	void Listen()
	{
		SoundListener.onSound += OnSoundPlay;
		SoundListener.onVolume += OnVolumeChange;
		SoundListener.onMute += OnMuteChange;
	}

	void OnSoundPlay()
	{
		// Drains every queued request in one event, so several sounds enqueued together all play.
		while (SoundData.HasSound())
		{
			AudioClip sound = SoundData.GetSound();

			PlaySound(sound);
		}
	}

	void OnVolumeChange()
	{
		float volume = SoundData.GetVolume();

		SetVolume(volume);
	}

	void OnMuteChange()
	{
		bool mute = SoundData.GetMute();

		SetMute(mute);
	}

	/// <summary>
	/// Picks the first idle source. When all are busy, the clip is layered onto the first source
	/// with PlayOneShot.
	/// </summary>
	void PlaySound(AudioClip sound)
	{
		foreach (AudioSource source in sources)
		{
			if (source.isPlaying == false)
			{
				source.PlayOneShot(sound);

				return;
			}
		}

		sources[0].PlayOneShot(sound);
	}

	void SetVolume(float value)
	{
		foreach (AudioSource source in sources)
		{
			source.volume = value;
		}
	}

	void SetMute(bool value)
	{
		foreach (AudioSource source in sources)
		{
			source.mute = value;
		}
	}
}
