/*
 * Applies the music settings to one AudioSource. PostConstruct copies the current volume and mute
 * state once, then subscribes so that each onVolume or onMute event re-reads the value from
 * IMusicData and pushes it to the source.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class MusicManager : View
{
    [SerializeField]
    private AudioSource source;

    [Inject]
    public IMusicData MusicData { get; set; }

    [Inject]
    public IMusicListener MusicListener { get; set; }

    [PostConstruct]
    public void PostConstruct()
    {
        Load();
        Listen();
    }

    private void Load()
    {
        var volume = MusicData.GetVolume();
        var mute = MusicData.GetMute();

        SetVolume(volume);
        SetMute(mute);
    }

    private void Listen()
    {
        MusicListener.onVolume += OnVolumeChange;
        MusicListener.onMute += OnMuteChange;
    }

    /// <summary>
    /// The event carries no value, so the handler reads the current setting back from MusicData.
    /// </summary>
    private void OnVolumeChange()
    {
        var volume = MusicData.GetVolume();
        SetVolume(volume);
    }

    private void OnMuteChange()
    {
        var mute = MusicData.GetMute();
        SetMute(mute);
    }

    private void SetVolume(float value)
    {
        source.volume = value;
    }
    
    private void SetMute(bool value)
    {
        source.mute = value;
    }
}
