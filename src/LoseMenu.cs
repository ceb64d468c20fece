/*
 * Shows the end-of-run screen. After the game's finish event it refreshes the candy, score and
 * best-score texts, then opens exactly one follow-up screen, picked by priority: best score, gift,
 * prize, or this lose menu. Injected data services supply the numbers, and command services handle
 * leaderboards, achievements, video ads, sharing and restarts. Listener events keep the candy,
 * gift and prize counters current between runs. PostConstruct fills every text once and subscribes
 * the handlers, so injection must be complete before it runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoseMenu : Menu
{
    [SerializeField]
    private Text candy;

    [SerializeField]
    private Text gameCandy;

    [SerializeField]
    private Text score;

    [SerializeField]
    private Text bestScore;

    [SerializeField]
    private Text giftProgress;

    [SerializeField]
    private Text prizeProgress;

    [SerializeField]
    private Text videoReward;

    [SerializeField]
    private ParticleSystem rewardEffect;

    /// <summary>
    /// Active only while no incentivized video is available; DisplayInfo shows
    /// rewardedVideoContainer in its place otherwise.
    /// </summary>
    [SerializeField]
    private GameObject progressContainer;

    [SerializeField]
    private GameObject rewardedVideoContainer;

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public IGameData GameData { get; set; }

    [Inject]
    public IGiftData GiftData { get; set; }

    [Inject]
    public IPrizeData PrizeData { get; set; }

    [Inject]
    public ISocialData SocialData { get; set; }

    [Inject]
    public IAdvertismentData AdvertismentData { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }

    [Inject]
    public IShareCommand ShareCommand { get; set; }

    [Inject]
    public ISocialCommand SocialCommand { get; set; }

    [Inject]
    public IAdvertismentCommand AdvertismentCommand { get; set; }

    [Inject]
    public IPlayerListener PlayerListener { get; set; }

    [Inject]
    public IGameListener GameListener { get; set; }

    [Inject]
    public IAdvertismentListener AdvertismentListener { get; set; }

    public override MenuState State
    {
        get { return MenuState.Lose; }
    }

    public void DisplayMain()
    {
        Close(MenuState.Lose, true);
        DisplayAdditive(MenuState.Main, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }

    /// <summary>
    /// The checks run in a fixed priority and return at the first hit, so a new best score is shown
    /// instead of a gift or prize from the same run; only when none applies is this menu itself
    /// displayed.
    /// </summary>
    public void DisplayLose()
    {
        var hasRecord = GameData.CheckBestScore();
        if (hasRecord)
        {
            DisplayAdditive(MenuState.BestScore);
            ExecuteTransition();

            PlaySound(SoundState.BestScore);
            return;
        }

        var hasGift = GiftData.CheckGift();
        if (hasGift)
        {
            DisplayAdditive(MenuState.Gift);
            ExecuteTransition();

            PlaySound(SoundState.Gift);
            return;
        }

        var hasPrize = PrizeData.CheckPrize();
        if (hasPrize)
        {
            DisplayAdditive(MenuState.Prize);
            PlaySound(SoundState.Gift);
            return;
        }

        DisplayAdditive(MenuState.Lose);
    }

    /// <summary>
    /// Uses the plain Close/DisplayAdditive pair with no ExecuteTransition, switching straight to
    /// the game screen while GameCommand.Restart begins a new run.
    /// </summary>
    public void Restart()
    {
        Close(MenuState.Lose);
        DisplayAdditive(MenuState.Game);
        GameCommand.Restart();

        PlaySound(SoundState.Click);
        PlaySound(SoundState.GameStart);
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
    /// DisplayInfo runs right after the video is requested, so the reward and progress containers
    /// follow the current CheckIncentivized result.
    /// </summary>
    public void RewardedVideo()
    {
        AdvertismentCommand.ShowIncentivized();

        PlaySound(SoundState.Click);
        DisplayInfo();
    }

    public void Share()
    {
        IEnumerator routine = ShareRoutine();
        StartCoroutine(routine);

        PlaySound(SoundState.Click);
    }

    /// <summary>
    /// Waiting for the end of the frame lets the current frame finish rendering before
    /// ShareScreenshot is called; the best score is read at that point, not when the button was
    /// pressed.
    /// </summary>
    private IEnumerator ShareRoutine()
    {
        yield return new WaitForEndOfFrame();

        var bestScore = PlayerData.GetBestScore();
        var url = "http://download.example/app";
        var mask = "I’m playing Santa Madness and I love it! Can you beat my score of {0}? Download for free at {1}";
        var message = string.Format(mask, bestScore, url);

        ShareCommand.ShareScreenshot(message);
    }

    protected override void OnBackButton()
    {
        DisplayMain();
    }

    /// <summary>
    /// Load comes before Listen, so every text is filled before any change event can update it.
    /// </summary>
    [PostConstruct]
    public void PostConstruct()
    {
        Load();
        Listen();
    }

    private void Load()
    {
        DisplayInfo();
        DisplayGiftProgress();
        DisplayPrizeProgress();
    }

    private void Listen()
    {
        GameListener.onFinish += OnFinishGame;
        PlayerListener.onCandy += OnCandyChange;
        PlayerListener.onTotalScore += OnTotalScoreChange;
        AdvertismentListener.onRewardedVideoComplete += OnRewardedVideo;
    }

    /// <summary>
    /// The texts are refreshed before DisplayLose picks a screen, so the lose menu already holds
    /// this run's values whichever screen opens.
    /// </summary>
    private void OnFinishGame()
    {
        DisplayInfo();
        DisplayLose();
    }

    /// <summary>
    /// Only the total candy text and the prize countdown depend on candy, so the full DisplayInfo
    /// is not rerun here.
    /// </summary>
    private void OnCandyChange()
    {
        var candy = PlayerData.GetCandy();
        this.candy.text = candy.ToString();

        DisplayPrizeProgress();
    }

    /// <summary>
    /// The gift countdown is the only text driven by the total score.
    /// </summary>
    private void OnTotalScoreChange()
    {
        DisplayGiftProgress();
    }

    private void OnRewardedVideo()
    {
        rewardEffect.Play();
        PlaySound(SoundState.RewardedVideo);
    }

    /// <summary>
    /// candy is the player's stored total, while gameCandy comes from GameData, so two separate
    /// candy counts are shown.
    /// </summary>
    private void DisplayInfo()
    {
        var candy = PlayerData.GetCandy();
        var gameCandy = GameData.GetCandy();
        var score = GameData.GetScore();
        var bestScore = PlayerData.GetBestScore();
        var reward = AdvertismentData.GetVideoReward();
        var hasIncentivized = AdvertismentData.CheckIncentivized();

        this.candy.text = candy.ToString();
        this.gameCandy.text = gameCandy.ToString();
        this.score.text = string.Format("SCORE: {0}", score);
        this.bestScore.text = string.Format("BEST SCORE: {0}", bestScore);
        this.videoReward.text = reward.ToString();

        // The two containers are always set as opposites, so exactly one is active; with a video
        // ready, the reward offer replaces the progress counters.
        progressContainer.SetActive(!hasIncentivized);
        rewardedVideoContainer.SetActive(hasIncentivized);
    }

    /// <summary>
    /// Shows what remains until the next multiple of the target: with target 10 and progress 23, 23
    /// % 10 = 3 and 10 - 3 = 7 is shown. At progress 20 the remainder is 0, so the full 10 is shown
    /// rather than 0.
    /// </summary>
    private void DisplayPrizeProgress()
    {
        var progress = PrizeData.GetProgress();
        var target = PrizeData.GetTarget();
        var count = target - (progress % target);
        prizeProgress.text = count.ToString();
    }

    /// <summary>
    /// Same countdown as the prize one, using the gift counters; target 5 with progress 12 gives 5
    /// - 2 = 3.
    /// </summary>
    private void DisplayGiftProgress()
    {
        var progress = GiftData.GetProgress();
        var target = GiftData.GetTarget();
        var count = target - (progress % target);
        giftProgress.text = count.ToString();
    }
}
