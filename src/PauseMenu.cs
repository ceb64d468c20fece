/*
 * Pauses gameplay while shown by setting Time.timeScale, and restores it when closed. Offers
 * resume, restart, exit to main menu and a mute toggle. The finish handler is attached only
 * between OnDisplay and OnClose, so a game that ends while paused closes this menu. The speaker
 * icon follows the combined sound and music mute state through both listeners' onMute events.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : Menu
{
    [SerializeField]
    private Image sound;

    [SerializeField]
    private Sprite soundOn;

    [SerializeField]
    private Sprite soundOff;

    [SerializeField]
    private float pauseTimeScale;

    [SerializeField]
    private float unpauseTimeScale;

    [Inject]
    public ISoundData SoundData { get; set; }

    [Inject]
    public IMusicData MusicData { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }

    [Inject]
    public IGameListener GameListener { get; set; }

    [Inject]
    public ISoundListener SoundListener { get; set; }

    [Inject]
    public IMusicListener MusicListener { get; set; }

    public override MenuState State
    {
        get { return MenuState.Pause; }
    }

    protected override void OnDisplay()
    {
        Time.timeScale = pauseTimeScale;
        GameListener.onFinish += OnFinishGame;
    }

    protected override void OnClose()
    {
        Time.timeScale = unpauseTimeScale;
        GameListener.onFinish -= OnFinishGame;
    }

    private void OnFinishGame()
    {
        Close(MenuState.Pause);
    }

    public void ClosePause()
    {
        Close(MenuState.Pause);
        PlaySound(SoundState.Display);
    }

    public void DisplayMain()
    {
        Close(MenuState.Pause);
        PlaySound(SoundState.Display);
        GameCommand.Exit();
    }

    /// <summary>
    /// Restarting from pause closes this menu and restarts the run in place, without a screen
    /// transition.
    /// </summary>
    public void DisplayGame()
    {
        Close(MenuState.Pause);
        PlaySound(SoundState.Display);
        GameCommand.Restart();
    }

    /// <summary>
    /// Audio counts as muted if either channel is muted, and both channels are then set to the
    /// opposite: with sound muted and music on, mute is true, so both become unmuted. The icon is
    /// not set here; it changes through the onMute handlers.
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

    protected override void OnBackButton()
    {
        ClosePause();
    }

    [PostConstruct]
    public void PostConstruct()
    {
        Load();
        Listen();
    }

    /// <summary>
    /// Applies the same icon rule as OnMuteChange once at construction, so the icon is right before
    /// any mute event arrives.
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
