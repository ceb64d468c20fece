/*
 * Shows the prize screen with the player's candy and the candy needed to open a prize, keeping the
 * candy text current through onCandy. Open switches to the reward menu when a prize is available
 * and, after a configurable delay, calls PrizeCommand.Open. The back button returns to the lose
 * menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PrizeMenu : Menu
{
    [SerializeField]
    private Text candy;

    [SerializeField]
    private Text requireCandy;

    [SerializeField]
    private float delay;

    [Inject]
    public IPrizeData PrizeData { get; set; }

    [Inject]
    public IPlayerData PlayerData { get; set; }

    [Inject]
    public IPrizeCommand PrizeCommand { get; set; }

    [Inject]
    public IPlayerListener PlayerListener { get; set; }

    public override MenuState State
    {
        get { return MenuState.Prize; }
    }

    public void Open()
    {
        var hasPrize = PrizeData.CheckPrize();
        if (hasPrize)
        {
            Close(MenuState.Prize);
            DisplayAdditive(MenuState.PrizeReward);

            PlaySound(SoundState.Prize);
        }

        // The coroutine starts whether or not CheckPrize succeeded, and it holds PrizeCommand.Open
        // back by delay seconds after the menu switch.
        IEnumerator routine = PrizeRoutine();
        StartCoroutine(routine);
    }

    private IEnumerator PrizeRoutine()
    {
        yield return new WaitForSeconds(delay);
        PrizeCommand.Open();
    }

    protected override void OnBackButton()
    {
        DisplayLose();
    }

    [PostConstruct]
    public void PostConstruct()
    {
        Load();
        Listen();
    }

    private void Load()
    {
        var candy = PlayerData.GetCandy();
        var requiredCandy = PrizeData.GetRequireCandy();

        this.candy.text = candy.ToString();
        this.requireCandy.text = string.Format("OPEN {0}", requiredCandy);
    }

    private void Listen()
    {
        PlayerListener.onCandy += OnCandyChange;
    }

    private void OnCandyChange()
    {
        var candy = PlayerData.GetCandy();
        this.candy.text = candy.ToString();
    }

    /// <summary>
    /// The camera and raycaster are turned off before swapping to the lose menu through the plain
    /// Close/DisplayAdditive pair.
    /// </summary>
    private void DisplayLose()
    {
        DisableCamera();
        DisableRaycaster();

        Close(MenuState.Prize);
        DisplayAdditive(MenuState.Lose);
    }
}
