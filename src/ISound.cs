/*
 * Plays sound effects by SoundState and sets volume and mute, with queries for the current clip
 * and change events.
 */
using UnityEngine;

public interface ISoundCommand {
	void PlaySound(SoundState state);
	void SetVolume(float value);
	void SetMute(bool value);
}

public interface ISoundData {
	float GetVolume();
	bool GetMute();
	bool HasSound();
	AudioClip GetSound();
}

public interface ISoundListener {
	event Event onSound;
	event Event onVolume;
	event Event onMute;
}
