/// <summary>
/// Splits advertising into three contracts. The command side shows or hides ads and sets cooldown
/// and frequency values. The data side reports ad settings and answers whether a given ad may be
/// shown now. The listener side raises argument-free events for no-ads, interstitial show and
/// click, and rewarded-video completion or incompletion.
/// </summary>
public interface IAdvertismentCommand {
	void NoAds();
	void ShowInterstitial();
	/// <summary>
	/// Tagged overloads sit beside the untagged ones, and IAdvertismentData has matching tagged
	/// Check methods for interstitial, incentivized and video ads.
	/// </summary>
	void ShowInterstitial(string tag);
	void ShowLaunchInterstitial();
	void ShowFinishInterstitial();
	void ShowIncentivized();
	void ShowIncentivized(string tag);
	void ShowBanner();
	void ShowBanner(string tag);
	void HideBanner();
	void ShowVideo();
	void ShowVideo(string tag);
	void SetIncentivizedCooldown(int value);
	void SetInterstitialCooldown(int value);
	void SetAdsFrequency(int value);
}

public interface IAdvertismentData {
	int GetVideoReward();
	string GetPurchaseID();
	string GetPublisherID();
	string GetAdNetwork();
	int GetInterstitialCooldown();
	int GetIncentivizedCooldown();
	int GetAdsFrequency();
	bool CheckNoAds();
	bool CheckPurchaseID(string purchaseID);
	bool CheckInterstitial();
	bool CheckInterstitial(string tag);
	bool CheckLaunchInterstitial();
	bool CheckFinishInterstitial();
	bool CheckIncentivizedTime();
	bool CheckIncentivizedWeight();
	bool CheckIncentivized();
	bool CheckIncentivized(string tag);
	bool CheckBanner();
	bool CheckVideo();
	bool CheckVideo(string tag);
}

public interface IAdvertismentListener {
	event Event onNoAds;
	event Event onInterstitialShow;
	event Event onInterstitialClick;
	event Event onRewardedVideoComplete;
	event Event onRewardedVideoIncomplete;
}
