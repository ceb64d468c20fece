/*
 * Keeps the music settings in a MusicModel that is persisted through ISaveCommand under the key
 * "MusicModel". It exposes reads, writes and change events through three interfaces. Each setter
 * stores the value, saves the whole model and only then raises its event, so a listener that reads
 * back gets the value just saved.
 */
using UnityEngine;

public class MusicController : IMusicData, IMusicCommand, IMusicListener
{
    private const string MusicModel = "MusicModel";

    private MusicModel musicModel;

    [Inject]
    public ISaveCommand SaveCommand { get; set; }

    public float GetVolume()
    {
        return musicModel.volume;
    }

    public bool GetMute()
    {
        return musicModel.mute;
    }

    /// <summary>
    /// Volume is clamped to 0..1 before saving, so 1.4 becomes 1 and -0.2 becomes 0.
    /// </summary>
    public void SetVolume(float value)
    {
        musicModel.volume = Mathf.Clamp01(value);
        Save();
        volumeEvent();
    }

    public void SetMute(bool value)
    {
        musicModel.mute = value;
        Save();
        muteEvent();
    }

    /// <summary>
    /// Starting with an empty delegate lets the event be raised without a null check, even when
    /// nobody has subscribed.
    /// </summary>
    private event Event volumeEvent = () => { };
    public event Event onVolume
    {
        add { volumeEvent += value; }
        remove { volumeEvent -= value; }
    }

    private event Event muteEvent = () => { };
    public event Event onMute
    {
        add { muteEvent += value; }
        remove { muteEvent -= value; }
    }

    [PostConstruct]
    public void PostConstruct()
    {
        Load();
    }

    /// <summary>
    /// When loading fails, a default model is created and written back immediately.
    /// </summary>
    private void Load()
    {
        var success = SaveCommand.Load(MusicModel, out musicModel);
        if (!success)
        {
            musicModel = new MusicModel();
            Save();
        }
        musicModel.volume = 1;
    }

    private void Save()
    {
        SaveCommand.Save(MusicModel, musicModel);
    }
}
