/*
 * Serializable music settings that default to full volume and not muted.
 */
using System;

[Serializable]
public class MusicModel
{
    public float volume = 1;
    public bool mute = false;
}
