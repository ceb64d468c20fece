/*
 * Drives the main menu. Each Display method closes this menu and opens another through the flagged
 * Close/DisplayAdditive pair followed by ExecuteTransition, and StartGame also tells GameCommand
 * to start a run. Construction requests the launch interstitial, and the back button quits the
 * application.
 */
using UnityEngine;

public class MainMenu : Menu
{
    [Inject]
    public IBonusData BonusData { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }

    [Inject]
    public IBonusCommand BonusCommand { get; set; }

    [Inject]
    public IAdvertismentCommand AdvertismentCommand { get; set; }

    [Inject]
    public ISocialCommand SocialCommand { get; set; }

    public override MenuState State
    {
        get { return MenuState.Main; }
    }

    /// <summary>
    /// Only switches screens and plays sounds; it does not start gameplay, which is why StartGame
    /// calls GameCommand.Start separately.
    /// </summary>
    public void DisplayGame()
    {
        Close(MenuState.Main, true);
        DisplayAdditive(MenuState.Game, true);
        ExecuteTransition();

        PlaySound(SoundState.Click);
        PlaySound(SoundState.GameStart);
    }

    public void DisplaySettings()
    {
        Close(MenuState.Main, true);
        DisplayAdditive(MenuState.Settings, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }

    public void DisplayCharacter()
    {
        Close(MenuState.Main, true);
        DisplayAdditive(MenuState.Character, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }

    public void StartGame()
    {
        DisplayGame();
        GameCommand.Start();
    }

    public void Leaderboard()
    {
        SocialCommand.ShowLeaderboards();
        PlaySound(SoundState.Click);
    }

    public void Achievements()
    {
        SocialCommand.ShowAchievements();
        PlaySound(SoundState.Click);
    }

    /// <summary>
    /// Back from the main menu exits the whole application rather than navigating to another menu.
    /// </summary>
    protected override void OnBackButton()
    {
        Application.Quit();
    }

    [PostConstruct]
    public void PostConstruct()
    {
        Load();
    }

    /// <summary>
    /// Called from PostConstruct, so the interstitial is requested when the menu is constructed,
    /// not each time it is shown.
    /// </summary>
    private void Load()
    {
        AdvertismentCommand.ShowLaunchInterstitial();
    }
}
