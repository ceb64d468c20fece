/*
 * Serializable sound settings. The constructor's defaults are used when no save exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SoundModel
{
	public float volume;

	public bool mute;

	public Queue<SoundState> states;

	public SoundModel()
	{
		volume = 1f;
		
		mute = false;

		states = new Queue<SoundState>();
	}
}
