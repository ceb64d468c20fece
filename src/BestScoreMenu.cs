/*
 * Best-score screen that shows the player's best score, lets the player share it with a
 * screenshot, and hands off to the lose or main screen through queued menu transitions. Its score
 * label is refreshed only when the player listener raises its best-score event, which it
 * subscribes to after injection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BestScoreMenu : Menu
{
    [SerializeField]
    private Text bestScore;

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public IShareCommand ShareCommand { get; set; }

    [Inject]
    public IPlayerListener PlayerListener { get; set; }

    public override MenuState State
    {
        get { return MenuState.BestScore; }
    }

    /// <summary>
    /// Queues closing this screen and then displaying the lose screen additively, and starts the
    /// queue. The close runs first, and its completion callback starts the display.
    /// </summary>
    public void DisplayLose()
    {
        Close(MenuState.BestScore, true);
        DisplayAdditive(MenuState.Lose, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }
    
    public void DisplayMain()
    {
        Close(MenuState.BestScore, true);
        DisplayAdditive(MenuState.Main, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }

    public void Share()
    {
        IEnumerator share = ShareRoutine();
        StartCoroutine(share);

        PlaySound(SoundState.Click);
    }

    private IEnumerator ShareRoutine()
    {
        // Waiting for the end of the frame lets the share call run after the current frame has
        // finished rendering.
        yield return new WaitForEndOfFrame();

        int bestScore = PlayerData.GetBestScore();

        string url = "http://m.onelink.me/LINK_ID";
        string mask = "I’m playing Santa Madness and I love it! Can you beat my score of {0}? Download for free at {1}";
        string message = string.Format(mask, bestScore, url);

        ShareCommand.ShareScreenshot(message);
    }

    /// <summary>
    /// The back key on this screen does the same as DisplayLose.
    /// </summary>
    protected override void OnBackButton()
    {
        DisplayLose();
    }

    [PostConstruct]
    public void PostConstruct()
    {
        Listen();
    }

    private void Listen()
    {
        PlayerListener.onBestScore += OnBestScoreChange;
    }

    private void OnBestScoreChange()
    {
        int bestScore = PlayerData.GetBestScore();

        this.bestScore.text = bestScore.ToString();
    }
}
