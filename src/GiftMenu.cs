/*
 * Gift screen menu: opening checks the gift data and, if a gift is reached, swaps this menu for
 * the additive reward menu, while going back shows the lose menu instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftMenu : Menu
{
    [Inject] public IGiftData GiftData { get; set; }
    [Inject] public IGiftCommand GiftCommand { get; set; }

    public override MenuState State
    {
        get
        {
            return MenuState.Gift;
        }
    }

    public void Open()
    {
        bool reached = GiftData.CheckGift();

        if (reached)
        {
            Close(MenuState.Gift);
            DisplayAdditive(MenuState.GiftReward);
            PlaySound(SoundState.Click);
        }

        // Runs whether or not a gift was reached, after any menu swap.
        GiftCommand.Open();
    }

    private void DisplayLose()
    {
        DisableCamera();
        DisableRaycaster();
        Close(MenuState.Gift);
        DisplayAdditive(MenuState.Lose);
    }

    protected override void OnBackButton()
    {
        DisplayLose();
    }
}
