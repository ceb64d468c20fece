/*
 * Settings screen that goes back to the main menu, replays the tutorial, opens the rate prompt and
 * toggles sound and music together. The speaker icon shows muted whenever either channel is muted,
 * and both onMute events refresh it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : Menu
{
    [SerializeField]
    private Image sound;

    [SerializeField]
    private Sprite soundOn;

    [SerializeField]
    private Sprite soundOff;
    
    [Inject]
    public ISoundData SoundData { get; set; }

    [Inject]
    public IMusicData MusicData { get; set; }

    [Inject]
    public ISocialCommand SocialCommand { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }

    [Inject]
    public ISoundListener SoundListener { get; set; }

    [Inject]
    public IMusicListener MusicListener { get; set; }

    public override MenuState State
    {
        get { return MenuState.Settings;
        }
    }

    /// <summary>
    /// Help opens the game screen and resets the tutorial before calling GameCommand.Start, so the
    /// new run begins from the reset tutorial state.
    /// </summary>
    public void DisplayHelp()
    {
        Close(MenuState.Settings, true);
        DisplayAdditive(MenuState.Game, true);
        ExecuteTransition();

        PlaySound(SoundState.Click);
        PlaySound(SoundState.GameStart);

        GameCommand.ResetTutorial();
        GameCommand.Start();
    }

    public void DisplayMain()
    {
        Close(MenuState.Settings, true);
        DisplayAdditive(MenuState.Main, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }

    /// <summary>
    /// Toggle rule: if either channel is muted, both are unmuted; otherwise both are muted. For
    /// example, sound off with music on turns both on.
    /// </summary>
    public void Mute()
    {
        var sound = SoundData.GetMute();
        var music = MusicData.GetMute();
        var mute = sound || music;

        SoundCommand.SetMute(!mute);
        MusicCommand.SetMute(!mute);

        PlaySound(SoundState.Click);
    }

    public void RateUs()
    {
        SocialCommand.ShowRateUs();
        PlaySound(SoundState.Click);
    }

    protected override void OnBackButton()
    {
        DisplayMain();
    }

    [PostConstruct]
    public void PostConstruct()
    {
        Load();
        Listen();
    }

    /// <summary>
    /// Sets the icon once at construction; after that, OnMuteChange keeps it in step with both
    /// channels.
    /// </summary>
    private void Load()
    {
        var sound = SoundData.GetMute();
        var music = MusicData.GetMute();
        var mute = sound || music;
        var icon = mute ? soundOff : soundOn;
        this.sound.sprite = icon;
    }

    private void Listen()
    {
        SoundListener.onMute += OnMuteChange;
        MusicListener.onMute += OnMuteChange;
    }

    private void OnMuteChange()
    {
        var sound = SoundData.GetMute();
        var music = MusicData.GetMute();
        var mute = sound || music;
        var icon = mute ? soundOff : soundOn;
        this.sound.sprite = icon;
    }
}
