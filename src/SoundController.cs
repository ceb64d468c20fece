/*
 * Holds sound settings and a queue of requested sound states, persisting volume and mute through
 * the save command. Callers enqueue with PlaySound, which raises onSound. A listener then drains
 * the queue through HasSound and GetSound, which maps each state to its configured clip. The
 * volume and mute setters save before raising their events.
 */
using UnityEngine;

public class SoundController : ISoundData, ISoundCommand, ISoundListener
{
	const string SoundModel = "SoundModel";

	SoundModel soundModel;

	Event onSoundEvent = delegate { };
	Event onVolumeEvent = delegate { };
	Event onMuteEvent = delegate { };

	public event Event onSound { add { this.onSoundEvent += value; } remove { this.onSoundEvent -= value; } }
	public event Event onVolume { add { this.onVolumeEvent += value; } remove { this.onVolumeEvent -= value; } }
	public event Event onMute { add { this.onMuteEvent += value; } remove { this.onMuteEvent -= value; } }

	[Inject]
	public IConfigData ConfigData { get; set; }

	[Inject]
	public ISaveCommand SaveCommand { get; set; }

	public float GetVolume()
	{
		return soundModel.volume;
	}

	public bool GetMute()
	{
		return soundModel.mute;
	}

	public bool HasSound()
	{
		return soundModel.states.Count > 0;
	}

	/// <summary>
	/// Returns null when the queue is empty. Otherwise it removes the oldest state, so each request
	/// yields its clip only once.
	/// </summary>
	public AudioClip GetSound()
	{
		AudioClip sound = null;

		bool hasSound = HasSound();

		if (hasSound)
		{
			SoundState state = soundModel.states.Dequeue();
		
			SoundConfig soundConfig = ConfigData.GetSoundConfig(state);

			sound = soundConfig.Sound;
		}

		return sound;
	}

	public void PlaySound(SoundState state)
	{
		soundModel.states.Enqueue(state);

		onSoundEvent();
	}

	public void SetVolume(float value)
	{
		soundModel.volume = value;

		Save();

		onVolumeEvent();	
	}

	public void SetMute(bool value)
	{
		soundModel.mute = value;

		Save();

		onMuteEvent();	
	}

	[PostConstruct]
	public void PostConstruct()
	{
		Load();
	}

	void Load()
	{
		bool loaded = SaveCommand.Load(SoundModel, out soundModel);

		if (!loaded)
		{
			soundModel = new SoundModel();
			
			Save();
		}

		// After loading, volume is set to full and pending states are dropped, so only mute
		// carries over from the saved model.
		soundModel.volume = 1f;

		soundModel.states.Clear();
	}

	void Save()
	{
		SaveCommand.Save(SoundModel, soundModel);
	}
}
