using Heyzap;
using SA.Android.BillingV3;
using UnityEngine;
using Xunit;

public class AdsTests : Play
{
	/// <summary>
	/// Next-allowed times. 0 lies before any clock reading and int.MaxValue after any reading that
	/// fits an int, so these force an ad to be allowed or held.
	/// </summary>
	private const int Past = 0;
	private const int Future = int.MaxValue;

	/// <summary>
	/// Before the first frame: runs without the tutorial, and the ad model with its next-allowed times.
	/// </summary>
	private static void Prepare(int interstitialTime = Past, int incentivizedTime = Past)
	{
		SkipTutorial();
		// With frequency 2, the first finish shows no interstitial and the second does. The tests
		// below rely on that order.
		new SaveController().Save("AdvertismentModel", new AdvertismentModel { frequency = 2, interstitialCooldown = 10, incentivizedCooldown = 20, interstitialTime = interstitialTime, incentivizedTime = incentivizedTime });
	}

	private string Finish(string start)
	{
		// Starts a run from the given button and ends it. Callers look for "(finish)" in the
		// returned log, the interstitial shown on finishing.
		return Run("click " + start, "wait 0.5", "click Game Gift", "wait 1");
	}

	[Fact]
	public void AdsShowBannerInterstitialAndRewardedVideo()
	{
		Prepare();
		Assert.Contains("[ads] banner shown", Run("wait 1"));
		Assert.DoesNotContain("(finish)", Finish("Main StartGame"));
		Assert.Contains("[ads] show interstitial (finish)", Finish("Lose Restart"));
		string video = Run("click Lose RewardedVideo", "wait 1", "show");
		Assert.Contains("[ads] show rewarded video", video);
		Assert.Contains(", candy \"5\"", video);
		// The incentivized cooldown of 20, stamped by the video just shown, holds a second one
		// back.
		Assert.DoesNotContain("rewarded video", Run("click Lose RewardedVideo", "wait 1"));
		Assert.Contains("[ads] banner hidden", Run("click Lose DisplayMain", "wait 1", "click Main DisplaySettings", "wait 1"));
	}

	[Fact]
	public void BannerOnlyOnMainGameLoseAndPause()
	{
		Prepare();
		(string Command, bool Banner)[] steps =
		{
			("wait 1", true), ("click Main DisplaySettings", false), ("click Settings DisplayMain", true),
			("click Main DisplayCharacter", false), ("click Character Select", true), ("back", true),
			("click Pause ClosePause", true), ("click Game Gift", true), ("click Lose DisplayMain", true),
		};
		foreach ((string command, bool banner) in steps)
		{
			Run(command, "wait 1");
			// The command is the message, so a failure names the step.
			Assert.True(banner == HZBannerAd.visible, command);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void NoAdsPurchaseEndsBannerAndInterstitials(bool paid)
	{
		Prepare();
		if (paid)
		{
			AndroidInAppPurchaseManager.MarkPaidForTest(Scene.NoAdsProduct);
		}
		string buy = Run("wait 1", "click Main DisplayCharacter", "wait 1", "click Character NoAds", "click Character DisplayMain", "wait 1");
		Assert.Contains("[store] purchase " + Scene.NoAdsProduct + (paid ? ": paid" : ": not paid"), buy);
		Assert.Equal(!paid, HZBannerAd.visible);
		Finish("Main StartGame");
		Assert.Equal(!paid, Finish("Lose Restart").Contains("(finish)"));
		// No-ads ends banner and interstitials only. Rewarded videos stay.
		Assert.Contains("[ads] show rewarded video", Run("click Lose RewardedVideo"));

		// The purchase must outlive a new launch: no banner and no launch interstitial when paid.
		Restart();
		string start = Run("wait 1");
		Assert.Equal(!paid, start.Contains("banner shown"));
		Assert.Equal(!paid, start.Contains("(launch)"));
	}

	/// <summary>
	/// A fresh install seeds each cooldown from its own config value and starts it at once.
	/// </summary>
	[Theory]
	[InlineData(0, 1000, true, false)]
	[InlineData(1000, 0, false, true)]
	public void FreshInstallSeedsCooldownsFromConfig(int interstitialCooldown, int incentivizedCooldown, bool interstitial, bool video)
	{
		SkipTutorial();
		AdvertismentConfig config = Resources.Load<DataConfig>("DataConfig").Advertisment;
		// A fresh install has no saved ad model. A cooldown of 0 lets that ad show at once, and
		// 1000 holds it.
		Scene.Fill(config, ("interstitialCooldown", interstitialCooldown), ("incentivizedCooldown", incentivizedCooldown));
		Run("wait 1");
		Finish("Main StartGame");
		Assert.Equal(interstitial, Finish("Lose Restart").Contains("[ads] show interstitial (finish)"));
		Assert.Equal(video, Run("click Lose RewardedVideo").Contains("[ads] show rewarded video"));
	}

	/// <summary>
	/// A saved next-allowed time still ahead holds both ads back on the next start; a shown one stamps it again.
	/// </summary>
	[Theory]
	[InlineData(Past, true)]
	[InlineData(Future, false)]
	public void SavedCooldownsHoldAds(int time, bool shown)
	{
		Prepare(time, time);
		Run("wait 1");
		Finish("Main StartGame");
		Assert.Equal(shown, Finish("Lose Restart").Contains("(finish)"));
		Assert.Equal(shown, Run("click Lose RewardedVideo").Contains("show rewarded video"));
		// A shown ad stamps its cooldown again, and a held one stays held, so two more finishes
		// bring no interstitial.
		Assert.DoesNotContain("(finish)", Finish("Lose Restart") + Finish("Lose Restart"));
	}
}
