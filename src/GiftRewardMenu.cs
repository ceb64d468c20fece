/*
 * Reward menu shown after a gift is reached. After injection it subscribes to the gift listener's
 * open event. Each time that event fires, it fills the title, icon and candy count from gift and
 * player data, shows the candy block only for money gifts, and selects a character when the gift
 * is one. Its three public methods close it with a transition to the main, lose or character menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftRewardMenu : Menu
{
    [Inject] public IGiftData GiftData { get; set; }
    [Inject] public IPlayerData PlayerData { get; set; }
    [Inject] public IGameCommand GameCommand { get; set; }
    [Inject] public ICharacterCommand CharacterCommand { get; set; }
    [Inject] public IShareCommand ShareCommand { get; set; }
    [Inject] public IGiftListener GiftListener { get; set; }

    [SerializeField] private Text title;
    [SerializeField] private Image icon;
    [SerializeField] private Text candy;
    [SerializeField] private GameObject candyContainer;

    public override MenuState State
    {
        get
        {
            return MenuState.GiftReward;
        }
    }

    public void DisplayMain()
    {
        Close(MenuState.GiftReward, true);
        DisplayAdditive(MenuState.Main, true);
        ExecuteTransition();
        PlaySound(SoundState.Display);
    }

    public void DisplayLose()
    {
        Close(MenuState.GiftReward, true);
        DisplayAdditive(MenuState.Lose, true);
        ExecuteTransition();
        PlaySound(SoundState.Display);
    }

    public void DisplayCharacter()
    {
        Close(MenuState.GiftReward, true);
        DisplayAdditive(MenuState.Character, true);
        ExecuteTransition();
        PlaySound(SoundState.Display);
    }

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
        // Subscribing from PostConstruct ensures the injected GiftListener is set first.
        GiftListener.onOpen += OnOpenGift;
    }

    private void OnOpenGift()
    {
        string title = GiftData.GetTitle();
        Sprite icon = GiftData.GetIcon();
        int candy = PlayerData.GetCandy();
        bool money = GiftData.CheckMoney();
        bool character = GiftData.CheckCharacter();

        this.title.text = title;
        this.icon.sprite = icon;
        this.candy.text = candy.ToString();
        // The candy count comes from player data, not from the gift, and is visible only when the
        // gift is money.
        this.candyContainer.SetActive(money);

        if (character)
        {
            string name = GiftData.GetGiftName();
            CharacterCommand.Select(name);
        }

        PlaySound(SoundState.Reward);
    }
}
