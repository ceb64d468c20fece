/*
 * Shows the gift panel when a gift is due and schedules a local reminder for when the next one
 * will be. After injection and each time the app regains focus, Bonus cancels pending
 * notifications and shows the bonus panel with a gift sound if CheckBonusTime reports a gift. On
 * losing focus or quitting, notifications are cancelled first and a reminder is scheduled only if
 * no gift is waiting. Cancelling first keeps a reminder from an earlier focus loss from sitting
 * alongside the new one.
 */
using UnityEngine;
using System;

public class BonusMenu : Menu {

    [Inject]
    public IBonusData BonusData { get; set; }

    [Inject]
    public IBonusCommand BonusCommand { get; set; }

    [Inject]
    public INotificationCommand NotificationCommand { get; set; }

    [Inject]
    public IBonusListener BonusListener { get; set; }

    public override MenuState State {
        get {
            return MenuState.Bonus;
        }
    }

    /// <summary>
    /// The bonus panel is swapped for the reward panel only when a gift is due, but
    /// BonusCommand.Open is called in every case.
    /// </summary>
    public void Open() {
        Boolean isBonus = BonusData.CheckBonusTime();
        if (isBonus) {
            Close(MenuState.Bonus);
            DisplayAdditive(MenuState.BonusReward);
            PlaySound(SoundState.Click);
        }

        BonusCommand.Open();
    }

    public void Bonus() {
        NotificationCommand.CancelNotifications();

        Boolean isBonus = BonusData.CheckBonusTime();
        if (isBonus) {
            DisplayAdditive(MenuState.Bonus);
            PlaySound(SoundState.Gift);
        }
    }

    protected override void OnBackButton() {
        Close(MenuState.Bonus);
    }

    [PostConstruct]
    public void PostConstruct() {
        Bonus();
    }


    /// <summary>
    /// Unity sends this message with true when the app gains focus and false when it loses it.
    /// </summary>
    private void OnApplicationFocus(Boolean focus) {
        if(focus) {
            Bonus();
        }
        else {
            NotificationCommand.CancelNotifications();

            Boolean isBonus = BonusData.CheckBonusTime();
            if (!isBonus) {
                // The reminder is scheduled only when no gift is waiting, for the time the gift is
                // due; the gift time itself is left as it is.
                Int32 timeLeft = BonusData.GetBonusTimeLeft();
                String title = "Santa Madness";
                String message = "Ho Ho Ho! Get your gift from Santa!";
                NotificationCommand.LocalNotification(title, message, timeLeft);
            }
        }
    }

    /// <summary>
    /// Repeats the focus-loss branch so that quitting still leaves a reminder scheduled.
    /// </summary>
    private void OnApplicationQuit() {
        NotificationCommand.CancelNotifications();

        Boolean isBonus = BonusData.CheckBonusTime();
        if (!isBonus) {
            Int32 timeLeft = BonusData.GetBonusTimeLeft();
            String title = "Santa Madness";
            String message = "Ho Ho Ho! Get your gift from Santa!";
            NotificationCommand.LocalNotification(title, message, timeLeft);
        }
    }
}
