/*
 * Presents an opened prize. When the prize listener raises onOpen, the menu fills its title, icon
 * and candy count from IPrizeData and IPlayerData. It shows the candy row only for money prizes
 * and selects the character when a character prize was won. Buttons return to the main or lose
 * menu through a transition, or share a screenshot with a fixed message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PrizeRewardMenu : Menu
{
    [SerializeField]
    private Text title;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text candy;

    [SerializeField]
    private GameObject candyContainer;

    [Inject]
    public IPrizeData PrizeData { get; set; }

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }

    [Inject]
    public ICharacterCommand CharacterCommand { get; set; }

    [Inject]
    public IShareCommand ShareCommand { get; set; }

    [Inject]
    public IPrizeListener PrizeListener { get; set; }

    public override MenuState State
    {
        get { return MenuState.PrizeReward; }
    }

    public void DisplayMain()
    {
        Close(MenuState.PrizeReward, true);
        DisplayAdditive(MenuState.Main, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }

    public void DisplayLose()
    {
        Close(MenuState.PrizeReward, true);
        DisplayAdditive(MenuState.Lose, true);
        ExecuteTransition();

        PlaySound(SoundState.Display);
    }

    public void Share()
    {
        IEnumerator routine = ShareRoutine();
        StartCoroutine(routine);

        PlaySound(SoundState.Click);
    }

    /// <summary>
    /// Waiting for the end of the frame lets the current frame finish rendering before
    /// ShareScreenshot is called.
    /// </summary>
    private IEnumerator ShareRoutine()
    {
        yield return new WaitForEndOfFrame();

        var url = "http://download.example/app";
        var mask = "LOOK! I’m playing Santa Madness and I unlocked a new character! Download for free at {0}";
        var message = string.Format(mask, url);

        ShareCommand.ShareScreenshot(message);
    }

    /// <summary>
    /// Back leads to the lose menu, the same as the lose button.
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
        PrizeListener.onOpen += OnOpenPrize;
    }

    private void OnOpenPrize()
    {
        var title = PrizeData.GetTitle();
        var icon = PrizeData.GetIcon();
        var candy = PlayerData.GetCandy();
        var money = PrizeData.CheckMoney();
        var character = PrizeData.CheckCharacter();

        this.title.text = title;
        this.icon.sprite = icon;
        this.candy.text = candy.ToString();
        // The candy row is visible only for money prizes; other prize kinds hide the candy count.
        this.candyContainer.SetActive(money);

        // Character prizes are selected through CharacterCommand by the prize name.
        if (character)
        {
            var name = PrizeData.GetPrizeName();
            CharacterCommand.Select(name);
        }

        PlaySound(SoundState.Reward);
    }
}
