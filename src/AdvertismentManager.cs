/*
 * Unity view that decides when the game asks the ad controller for ads. On start it requests a
 * banner and, each frame for up to launchTimeout seconds, polls until a launch interstitial is
 * ready. It counts finished games and, every GetAdsFrequency finishes, polls the same way for a
 * finish interstitial. Menu changes show the banner on the main, game, lose and pause screens and
 * hide it on all others.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using strange.extensions.mediation.impl;

public class AdvertismentManager : View {

    [SerializeField]
    private float launchTimeout;
    [SerializeField]
    private float finishTimeout;
        
    /// <summary>
    /// Finished games since the last finish-interstitial attempt; held only in memory, so it starts
    /// at zero each session.
    /// </summary>
    private int finishCount;

    [Inject]
    public IAdvertismentData AdvertismentData { get; set; }
    [Inject]
    public IMenuData MenuData { get; set; }

    [Inject]
    public IAdvertismentCommand AdvertismentCommand { get; set; }

    [Inject]
    public IGameListener GameListener { get; set; }
    [Inject]
    public IMenuListener MenuListener { get; set; }

    [PostConstruct]
    public void PostConstruct()
    {
        this.Load();
        this.Listen();
    }

    private void Load()
    {
        this.AdvertismentCommand.ShowBanner();        
        this.LaunchInterstitial();
    }

    private void Listen()
    {
        GameListener.onFinish += this.OnFinishGame;
        MenuListener.onDisplay += this.OnDisplayMenu;
    }

    private void OnFinishGame()
    {
        this.FinishInterstitial();
    }

    private void OnDisplayMenu()
    {
        MenuState state = this.MenuData.GetState();

        switch (state)
        {
            case MenuState.Main:
            case MenuState.Game:
            case MenuState.Lose:
            case MenuState.Pause:
                this.AdvertismentCommand.ShowBanner();                
                break;
            default:
                this.AdvertismentCommand.HideBanner();
                break;
        }
    }

    private void LaunchInterstitial()
    {
        IEnumerator action = this.LaunchInterstitialRoutine();
        StartCoroutine(action);
    }

    /// <summary>
    /// With frequency 3, finishes one and two do nothing, and the third resets the count to zero
    /// and starts polling; a frequency of 0 or less triggers on every finish. The count resets even
    /// if no ad shows before the timeout.
    /// </summary>
    private void FinishInterstitial()
    {
        this.finishCount++;

        int frequency = this.AdvertismentData.GetAdsFrequency();        

        if (this.finishCount >= frequency)
        {
            this.finishCount = 0;
            IEnumerator action = this.FinishInterstitialRoutine();
            StartCoroutine(action);
        }
    }

    /// <summary>
    /// Time grows by each frame's scaled deltaTime before the check, so the routine stops at the
    /// first ready ad or gives up after roughly launchTimeout seconds of game time.
    /// </summary>
    private IEnumerator LaunchInterstitialRoutine()
    {
        float time = 0f;

        while (time <= this.launchTimeout)
        {
            time += Time.deltaTime;
            bool result = this.AdvertismentData.CheckLaunchInterstitial();

            if (result == true)
            {
                this.AdvertismentCommand.ShowLaunchInterstitial();
                yield break;
            }

            yield return null;
        }        
    }

    /// <summary>
    /// CheckFinishInterstitial also requires the interstitial cooldown to have passed, so a finish
    /// during the cooldown polls until finishTimeout and shows nothing.
    /// </summary>
    private IEnumerator FinishInterstitialRoutine()
    {
        float time = 0f;

        while (time <= this.finishTimeout)
        {
            time += Time.deltaTime;
            bool result = this.AdvertismentData.CheckFinishInterstitial();

            if (result == true)
            {
                this.AdvertismentCommand.ShowFinishInterstitial();
                yield break;
            }

            yield return null;
        }        
    }
}
