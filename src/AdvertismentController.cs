/*
 * Wraps the Heyzap ad SDK for the game: it decides whether banner, interstitial, video and
 * rewarded ads may be shown, shows them, and reacts to their SDK callbacks. Each decision combines
 * three inputs: a saved AdvertismentModel with the no-ads flag, the next allowed Unix times and
 * the cooldown and frequency settings; the AdvertismentConfig from ConfigData; and the SDK's own
 * availability checks. PostConstruct must run first, because Load creates or restores the model
 * and starts the SDK before any getter reads it. A completed no-ads purchase sets the flag, hides
 * the banner and raises onNoAds, while display callbacks mute audio, pause time and pay rewards.
 */
using Heyzap;

public class AdvertismentController : IAdvertismentData, IAdvertismentCommand, IAdvertismentListener {

    /// <summary>
    /// Key under which the model is saved and loaded through SaveCommand.
    /// </summary>
    private const string AdvertismentModel = "AdvertismentModel";

    /// <summary>
    /// Saved state, null until Load runs, so every getter and setter here depends on PostConstruct
    /// having completed.
    /// </summary>
    private AdvertismentModel advertismentModel;
    /// <summary>
    /// Tracks whether this controller has asked the SDK for a banner, so repeated ShowBanner calls
    /// do not send repeat requests and HideBanner calls the SDK only when a banner was requested;
    /// it is not saved and starts false each session.
    /// </summary>
    private bool banner;

    /// <summary>
    /// The public events forward to the private Event fields below, so subscribers are added to a
    /// delegate that already holds a no-op handler.
    /// </summary>
    public event Event onNoAds
    {
        add { this.onNoAdsSignal += value; }
        remove { this.onNoAdsSignal -= value; }
    }
    public event Event onInterstitialShow
    {
        add { this.onInterstitialShowSignal += value; }
        remove { this.onInterstitialShowSignal -= value; }
    }
    public event Event onInterstitialClick
    {
        add { this.onInterstitialClickSignal += value; }
        remove { this.onInterstitialClickSignal -= value; }
    }
    public event Event onRewardedVideoComplete
    {
        add { this.onRewardedVideoCompleteSignal += value; }
        remove { this.onRewardedVideoCompleteSignal -= value; }
    }
    public event Event onRewardedVideoIncomplete
    {
        add { this.onRewardedVideoIncompleteSignal += value; }
        remove { this.onRewardedVideoIncompleteSignal -= value; }
    }

    /// <summary>
    /// Each signal starts with an anonymous empty delegate that no subscriber can remove, so
    /// invoking it never hits a null delegate even with no listeners.
    /// </summary>
    private Event onNoAdsSignal = new Event(delegate { });
    private Event onInterstitialShowSignal = new Event(delegate { });
    private Event onInterstitialClickSignal = new Event(delegate { });
    private Event onRewardedVideoCompleteSignal = new Event(delegate { });
    private Event onRewardedVideoIncompleteSignal = new Event(delegate { });

    [Inject]
    public IConfigData ConfigData { get; set; }
    [Inject]
    public IPurchaseData PurchaseData { get; set; }
    [Inject]
    public ISaveCommand SaveCommand { get; set; }
    [Inject]
    public IPlayerCommand PlayerCommand { get; set; }
    [Inject]
    public IPurchaseCommand PurchaseCommand { get; set; }
    [Inject]
    public IStatsCommand StatsCommand { get; set; }
    [Inject]
    public ISoundCommand SoundCommand { get; set; }
    [Inject]
    public IMusicCommand MusicCommand { get; set; }
    [Inject]
    public IPurchaseListener PurchaseListener { get; set; }

    /// <summary>
    /// Number of finished games between finish interstitials, read by AdvertismentManager; it comes
    /// from the model, so after the first save it reflects SetAdsFrequency rather than the config.
    /// </summary>
    public int GetAdsFrequency()
    {
        return this.advertismentModel.frequency;
    }

    public int GetIncentivizedCooldown()
    {
        return this.advertismentModel.incentivizedCooldown;
    }

    public int GetInterstitialCooldown()
    {
        return this.advertismentModel.interstitialCooldown;
    }

    /// <summary>
    /// Reward, product and publisher values are read from the config on every call and are never
    /// stored in the model.
    /// </summary>
    public int GetVideoReward()
    {
        AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
        var videoReward = config.VideoReward;
        return videoReward;
    }

    public string GetPurchaseID()
    {
        AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
        var productID = config.ProductID;
        return productID;
    }

    public string GetPublisherID()
    {
        AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
        var publisherID = config.PublisherID;
        return publisherID;
    }

    public string GetAdNetwork()
    {
        return this.advertismentModel.network;
    }

    /// <summary>
    /// True once the no-ads product has been bought or restored; while it is set, the interstitial,
    /// video and banner checks below return false, but the incentivized checks do not look at it.
    /// </summary>
    public bool CheckNoAds()
    {
        return this.advertismentModel.noAds;
    }

    /// <summary>
    /// Exact string comparison, so any difference in case or spacing from the configured product ID
    /// fails.
    /// </summary>
    public bool CheckPurchaseID(string purchaseID)
    {
        AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
        bool result = purchaseID == config.ProductID;
        return result;
    }

    /// <summary>
    /// Both overloads ask the SDK for availability even when no-ads is set and then discard the
    /// answer; the tagged one asks about the placement named by tag.
    /// </summary>
    public bool CheckInterstitial()
    {
        bool noAds = this.CheckNoAds();        
        bool available = HZInterstitialAd.IsAvailable();
        bool result = noAds == false ? available : false;
        return result;
    }

    public bool CheckInterstitial(string tag)
    {
        bool noAds = this.CheckNoAds();
        bool available = HZInterstitialAd.IsAvailable(tag);
        bool result = noAds == false ? available : false;
        return result;
    }

    /// <summary>
    /// Compares the current Unix second to the stored next-allowed time: with interstitialTime 1300
    /// it is false at 1299 and true from 1300 on.
    /// </summary>
    public bool CheckInterstitialTime()
    {
        var time = this.GetUnixTime();
        bool result = time >= this.advertismentModel.interstitialTime;
        return result;
    }

    /// <summary>
    /// Launch interstitials are gated only by no-ads and availability, with no cooldown, unlike
    /// CheckFinishInterstitial.
    /// </summary>
    public bool CheckLaunchInterstitial()
    {
        AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
        var tag = config.LaunchTag;
        bool result = CheckInterstitial(tag);
        return result;
    }

    /// <summary>
    /// True only when an ad for the finish tag is available and the interstitial cooldown has
    /// passed.
    /// </summary>
    public bool CheckFinishInterstitial()
    {
        AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
        var tag = config.FinishTag;
        bool advert = CheckInterstitial(tag);
        bool cooldown = CheckInterstitialTime();
        bool result = advert == true ? cooldown : false;
        return result;
    }

    public bool CheckIncentivizedTime()
    {
        var time = this.GetUnixTime();
        bool result = time >= this.advertismentModel.incentivizedTime;
        return result;
    }

    /// <summary>
    /// UnityEngine.Random.value lies between 0 and 1 inclusive, so this is true with a probability
    /// of about VideoWeight: 0.3 passes roughly three times in ten, 0 almost never, and 1 or more
    /// always.
    /// </summary>
    public bool CheckIncentivizedWeight()
    {
        AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
        var result = UnityEngine.Random.value <= config.VideoWeight;
        return result;
    }

    /// <summary>
    /// Rewarded ads are gated by their own cooldown and SDK availability, not by the no-ads flag,
    /// so they are still offered after the purchase.
    /// </summary>
    public bool CheckIncentivized()
    {
        bool time = this.CheckIncentivizedTime();
        bool available = HZIncentivizedAd.IsAvailable();        
        bool result = time == true ? available : false;
        return result;
    }
    
    public bool CheckIncentivized(string tag)
    {
        bool time = this.CheckIncentivizedTime();
        bool available = HZIncentivizedAd.IsAvailable(tag);
        bool result = time == true ? available : false;
        return result;
    }

    /// <summary>
    /// Banners need no SDK availability check; only the no-ads flag blocks them.
    /// </summary>
    public bool CheckBanner()
    {
        bool noAds = this.CheckNoAds();
        bool result = noAds == false;
        return result;
    }

    public bool CheckVideo()
    {
        bool noAds = this.CheckNoAds();
        bool available = HZVideoAd.IsAvailable();
        bool result = noAds == false ? available : false;
        return result;
    }

    public bool CheckVideo(string tag)
    {
        bool noAds = this.CheckNoAds();
        bool available = HZVideoAd.IsAvailable(tag);        
        bool result = noAds == false ? available : false;
        return result;
    }

    /// <summary>
    /// Only starts the store purchase and records a stats event; the flag is set later in
    /// OnPurchaseComplete when the purchase listener reports success. Does nothing if no-ads is
    /// already owned.
    /// </summary>
    public void NoAds()
    {
        bool noAds = this.CheckNoAds();

        if (noAds == false)
        {
            var purchaseID = this.GetPurchaseID();
            this.PurchaseCommand.Purchase(purchaseID);
            this.StatsCommand.PurchaseAttempt("BUY NO ADS", "PURCHASE", purchaseID);
        }
    }

    /// <summary>
    /// The display listener is set before Show so that the SDK's callbacks for this ad reach
    /// InterstitialCallback; onInterstitialShow is raised right after the call and again when the
    /// SDK reports SHOW.
    /// </summary>
    public void ShowInterstitial()
    {
        bool noAds = this.CheckNoAds();        
        bool available = true;

        if (noAds == false)
        {
            if (available == true)
            {
                HZInterstitialAd.SetDisplayListener(new HZInterstitialAd.AdDisplayListener(InterstitialCallback));
                HZInterstitialAd.Show();
                this.onInterstitialShowSignal();
            }
        }
    }

    public void ShowInterstitial(string tag)
    {
        bool noAds = this.CheckNoAds();        
        bool available = true;

        if (noAds == false)
        {
            if (available == true)
            {
                // The tag travels in HZShowOptions so the SDK shows the ad under that placement.
                HZShowOptions showOptions = new HZShowOptions();
                showOptions.Tag = tag;

                HZInterstitialAd.SetDisplayListener(new HZInterstitialAd.AdDisplayListener(InterstitialCallback));
                HZInterstitialAd.ShowWithOptions(showOptions);
                this.onInterstitialShowSignal();
            }
        }
    }

    /// <summary>
    /// Unlike the finish variant, this does not restart the interstitial cooldown.
    /// </summary>
    public void ShowLaunchInterstitial()
    {
        bool ads = CheckLaunchInterstitial();        

        if (ads == true)
        {
            AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
            var tag = config.LaunchTag;
            this.ShowInterstitial(tag);
        }
    }

    /// <summary>
    /// Restarts the interstitial cooldown right after asking the SDK to show, so the next finish
    /// interstitial waits interstitialCooldown seconds from now whether or not the ad displays.
    /// </summary>
    public void ShowFinishInterstitial()
    {
        bool ads = CheckFinishInterstitial();

        if (ads == true)
        {
            AdvertismentConfig config = this.ConfigData.GetAdvertismentConfig();
            var tag = config.FinishTag;
            this.ShowInterstitial(tag);
            this.UpdateInterstitialTime();
        }
    }

    /// <summary>
    /// The incentivized cooldown starts when the ad is requested, not when it completes; the reward
    /// itself is paid in IncentivizedCallback.
    /// </summary>
    public void ShowIncentivized()
    {
        bool ads = this.CheckIncentivized();

        if (ads == true)
        {
            HZIncentivizedAd.SetDisplayListener(new HZIncentivizedAd.AdDisplayListener(IncentivizedCallback));
            HZIncentivizedAd.Show();
            this.UpdateIncentivizedTime();
        }
    }

    public void ShowIncentivized(string tag)
    {
        bool ads = this.CheckIncentivized(tag);

        if (ads == true)
        {
            HZIncentivizedShowOptions showOptions = new HZIncentivizedShowOptions();
            showOptions.Tag = tag;

            HZIncentivizedAd.SetDisplayListener(new HZIncentivizedAd.AdDisplayListener(IncentivizedCallback));
            HZIncentivizedAd.ShowWithOptions(showOptions);
            this.UpdateIncentivizedTime();
        }
    }

    /// <summary>
    /// Plain videos get no display listener, so here they do not mute audio, pause time or raise
    /// events.
    /// </summary>
    public void ShowVideo()
    {
        bool ads = this.CheckVideo();

        if (ads == true)
        {
            HZVideoAd.Show();            
        }
    }

    public void ShowVideo(string tag)
    {
        bool ads = this.CheckVideo(tag);

        if (ads == true)
        {
            HZShowOptions showOptions = new HZShowOptions();
            showOptions.Tag = tag;
            HZVideoAd.ShowWithOptions(showOptions);
        }
    }

    /// <summary>
    /// The banner is always placed at the bottom; the flag is set before the SDK call, so further
    /// calls are ignored until HideBanner clears it.
    /// </summary>
    public void ShowBanner()
    {
        bool result = this.CheckBanner();

        if (result == true)
        {
            if (this.banner == false)
            {
                banner = true;
                HZBannerShowOptions bannerOptions = new HZBannerShowOptions();                
                bannerOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
                HZBannerAd.ShowWithOptions(bannerOptions);                
            }            
        }
    }

    public void ShowBanner(string tag)
    {
        bool result = this.CheckBanner();

        if (result == true)
        {
            if (this.banner == false)
            {
                banner = true;

                HZBannerShowOptions bannerOptions = new HZBannerShowOptions();                
                bannerOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
                bannerOptions.Tag = tag;
                HZBannerAd.ShowWithOptions(bannerOptions);                
            }            
        }
    }

    /// <summary>
    /// Skips the SDK call when this controller has not requested a banner.
    /// </summary>
    public void HideBanner()
    {
        if (this.banner == true)
        {
            banner = false;
            HZBannerAd.Hide();
        }
    }

    /// <summary>
    /// Each setter writes the value into the model and saves at once; next-allowed times already
    /// scheduled are not recalculated, so a new cooldown applies from the next show.
    /// </summary>
    public void SetAdsFrequency(int value)
    {
        this.advertismentModel.frequency = value;
        this.Save();                
    }

    public void SetIncentivizedCooldown(int value)
    {
        this.advertismentModel.incentivizedCooldown = value;
        this.Save();
    }

    public void SetInterstitialCooldown(int value)
    {
        this.advertismentModel.interstitialCooldown = value;
        this.Save();
    }

    /// <summary>
    /// Load must run before Listen and before any other member is used, because it creates the
    /// model and starts the SDK.
    /// </summary>
    [PostConstruct]
    public void PostConstruct()
    {
        this.Load();
        this.Listen();
    }

    /// <summary>
    /// With no saved data, a model is built from config values and both next-allowed times are set
    /// to now plus their cooldowns, so neither ad type is allowed right after the first launch.
    /// </summary>
    private void Load()
    {
        bool result = SaveCommand.Load(AdvertismentModel, out this.advertismentModel);        

        if (result == false)
        {
            AdvertismentConfig config = ConfigData.GetAdvertismentConfig();
            var adsFrequency = config.AdsFrequency;
            var interstitialCooldown = config.InterstitialCooldown;
            // The incentivized cooldown is seeded from the config's IncentivizedCooldown value.
            var incentivizedCooldown = config.IncentivizedCooldown;

            // The model must be assigned and its cooldowns filled before the Update calls, which
            // read the cooldowns back from it: at Unix second 1000 with an interstitial cooldown
            // of 300, interstitialTime becomes 1300.
            advertismentModel = new AdvertismentModel();
            advertismentModel.frequency = adsFrequency;
            advertismentModel.interstitialCooldown = interstitialCooldown;
            advertismentModel.incentivizedCooldown = incentivizedCooldown;

            this.UpdateInterstitialTime();
            this.UpdateIncentivizedTime();
            this.Save();
        }

        // The SDK starts on every launch, whether the model was loaded or newly built, and the
        // network listener is installed right after so that later callbacks update the model.
        string publisherID = this.GetPublisherID();
        HeyzapAds.Start(publisherID, HeyzapAds.FLAG_NO_OPTIONS);
        HeyzapAds.SetNetworkCallbackListener(new HeyzapAds.NetworkCallbackListener(NetworkCallback));
        HeyzapAds.HideDebugLogs();

        // Only rewarded ads are prefetched here.
        HZIncentivizedAd.Fetch();
    }

    private void Save()
    {
        SaveCommand.Save(AdvertismentModel, advertismentModel);  
    }

    /// <summary>
    /// Restores go through the same handler as purchases, so restoring the no-ads product on a new
    /// install also removes ads.
    /// </summary>
    private void Listen()
    {
        PurchaseListener.onPurchaseComplete += OnPurchaseComplete;
        PurchaseListener.onRestoreComplete += OnPurchaseComplete;
    }    

    /// <summary>
    /// The listener fires for any product, so the purchased ID is matched against the configured
    /// no-ads product first. On a match the flag is saved before the banner is hidden and onNoAds
    /// is raised.
    /// </summary>
    private void OnPurchaseComplete()
    {
        var productID = this.PurchaseData.GetPurchaseID();
        bool result = this.CheckPurchaseID(productID);

        if (result == true)
        {
            this.advertismentModel.noAds = true;
            this.Save();
            this.HideBanner();
            this.onNoAdsSignal();
        }
    }

    /// <summary>
    /// Stores only the reporting network's name; the callback kind is ignored, and the change is
    /// saved only when another method next calls Save.
    /// </summary>
    private void NetworkCallback(string network, string callback)
    {
        this.advertismentModel.network = network;
    }
    
    /// <summary>
    /// Each state is tested separately. Audio start mutes sound and music, and audio finish sets
    /// both to full volume 1, not back to their earlier levels. SHOW freezes game time with
    /// timeScale 0, and HIDE sets it back to 1.
    /// </summary>
    private void InterstitialCallback(string state, string tag)
    {        
        bool audioStarting = state.Equals(HeyzapAds.NetworkCallback.AUDIO_STARTING);
        bool audioFinished = state.Equals(HeyzapAds.NetworkCallback.AUDIO_FINISHED);        
        bool show = state.Equals(HeyzapAds.NetworkCallback.SHOW);
        bool hide = state.Equals(HeyzapAds.NetworkCallback.HIDE);
        // A Chartboost more-apps click counts as an ordinary interstitial click.
        bool click = state.Equals(HeyzapAds.NetworkCallback.CLICK) || state.Equals(HeyzapAds.NetworkCallback.CHARTBOOST_MOREAPPS_CLICK);

        if (audioStarting == true)
        {            
            this.SoundCommand.SetVolume(0f);
            this.MusicCommand.SetVolume(0f);
        }

        if (audioFinished == true)
        {            
            this.SoundCommand.SetVolume(1f);
            this.MusicCommand.SetVolume(1f);
        }

        if (show == true)
        {
            UnityEngine.Time.timeScale = 0f;
            this.onInterstitialShowSignal();            
        }

        if (click == true)
        {
            this.onInterstitialClickSignal();
        }

        if (hide == true)
        {            
            UnityEngine.Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Audio handling matches InterstitialCallback, but this handler leaves timeScale alone.
    /// </summary>
    private void IncentivizedCallback(string state, string tag)
    {        
        bool audioStarting = state.Equals(HeyzapAds.NetworkCallback.AUDIO_STARTING);
        bool audioFinished = state.Equals(HeyzapAds.NetworkCallback.AUDIO_FINISHED);        
        bool resultComplete = state.Equals(HeyzapAds.NetworkCallback.INCENTIVIZED_RESULT_COMPLETE);
        bool resultIncomplete = state.Equals(HeyzapAds.NetworkCallback.INCENTIVIZED_RESULT_INCOMPLETE);

        if (audioStarting == true)
        {
            this.SoundCommand.SetVolume(0f);
            this.MusicCommand.SetVolume(0f);            
        }

        if (audioFinished == true)
        {
            this.SoundCommand.SetVolume(1f);
            this.MusicCommand.SetVolume(1f);            
        }

        // The reward amount is read from the config at completion time and added to the player's
        // candy, and then onRewardedVideoComplete is raised.
        if (resultComplete == true)
        {
            var reward = this.GetVideoReward();
            this.PlayerCommand.AddCandy(reward);
            this.onRewardedVideoCompleteSignal();
        }

        if (resultIncomplete == true)
        {
            this.onRewardedVideoIncompleteSignal();
        }
    }

    private void BannerCallback(string state, string tag)
    {        
        if (this.banner == false)
        {
        }
    }

    /// <summary>
    /// Seconds since the Unix epoch, taken from UtcNow and truncated to int; the second overload
    /// only adds an offset, so GetUnixTime(300) at second 1000 gives 1300.
    /// </summary>
    private int GetUnixTime()
    {
        System.DateTime now = System.DateTime.UtcNow;
        System.DateTime epoch = new System.DateTime(1970, 1, 1);
        int result = (int)now.Subtract(epoch).TotalSeconds;
        return result;
    }

    private int GetUnixTime(int seconds)
    {
        System.DateTime now = System.DateTime.UtcNow;
        System.DateTime epoch = new System.DateTime(1970, 1, 1);
        int result = (int)now.Subtract(epoch).TotalSeconds + seconds;
        return result;
    }

    /// <summary>
    /// Schedules the next allowed rewarded ad at now plus the current cooldown and saves at once.
    /// </summary>
    private void UpdateIncentivizedTime()
    {
        var cooldown = this.GetIncentivizedCooldown();
        var time = this.GetUnixTime(cooldown);
        this.advertismentModel.incentivizedTime = time;
        this.Save();
    }

    /// <summary>
    /// Schedules the next finish interstitial at now plus the current cooldown; called at first
    /// launch and after each finish interstitial.
    /// </summary>
    private void UpdateInterstitialTime()
    {
        var cooldown = this.GetInterstitialCooldown();
        var time = this.GetUnixTime(cooldown);
        this.advertismentModel.interstitialTime = time;
        this.Save();
    }
}
