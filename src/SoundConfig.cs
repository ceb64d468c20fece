/*
 * Pairs a SoundState value with an AudioClip, both exposed as read-only getters.
 */
using UnityEngine;

public class SoundConfig : ScriptableObject
{
    [SerializeField] private SoundState state;
    [SerializeField] private AudioClip sound;

    public SoundState State => state;
    public AudioClip Sound => sound;
}
