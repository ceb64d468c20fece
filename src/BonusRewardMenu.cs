/*
 * Shows what a gift gave. After injection it subscribes OnOpenBonus to BonusListener.onOpen. Each
 * time that event fires, the panel is filled with the title, icon and candy count, and the
 * character is selected if the gift was a character. The navigation methods close this panel, and
 * DisplayCharacter also moves on to the character menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BonusRewardMenu : Menu {

    [SerializeField] private Text title;
    [SerializeField] private Image icon;
    [SerializeField] private Text candy;
    [SerializeField] private GameObject candyContainer;

    [Inject]
    public IBonusData BonusData { get; set; }

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public IGameCommand GameCommand { get; set; }

    [Inject]
    public ICharacterCommand CharacterCommand { get; set; }

    [Inject]
    public IShareCommand ShareCommand { get; set; }

    [Inject]
    public IBonusListener BonusListener { get; set; }

    public override MenuState State {
        get {
            return MenuState.BonusReward;
        }
    }

    public void DisplayMain() {
        Close(MenuState.BonusReward);
        PlaySound(SoundState.Display);
    }

    /// <summary>
    /// Does the same thing as DisplayMain.
    /// </summary>
    public void DisplayLose() {
        Close(MenuState.BonusReward);
        PlaySound(SoundState.Display);
    }

    /// <summary>
    /// Main is closed as well, so the character menu opens without it; the flagged calls are then
    /// run by ExecuteTransition, in the same pattern CharacterMenu uses.
    /// </summary>
    public void DisplayCharacter() {
        Close(MenuState.Main);
        Close(MenuState.BonusReward, true);
        DisplayAdditive(MenuState.Character, true);
        ExecuteTransition();
        PlaySound(SoundState.Display);
    }

    protected override void OnBackButton() {
        DisplayMain();
    }


    [PostConstruct]
    public void PostConstruct() {
        Listen();
    }

    private void Listen() {
        // The panel is filled only through this event, so nothing is shown before the first
        // onOpen.
        BonusListener.onOpen += OnOpenBonus;
    }

    private void OnOpenBonus() {
        String title = BonusData.GetTitle();
        Sprite icon = BonusData.GetIcon();
        Int32 candy = PlayerData.GetCandy();
        Boolean isMoney = BonusData.CheckMoney();
        Boolean isCharacter = BonusData.CheckCharacter();

        this.title.text = title;
        this.icon.sprite = icon;
        this.candy.text = candy.ToString();
        // The candy counter is shown only when the gift was money.
        this.candyContainer.SetActive(isMoney);

        // For a character gift, the bonus name is passed as the character ID, so the character is
        // selected as soon as the reward is shown.
        if (isCharacter) {
            String bonus = BonusData.GetBonusName();
            CharacterCommand.Select(bonus);
        }

        PlaySound(SoundState.Reward);
    }
}
