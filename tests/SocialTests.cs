/*
 * Drives the settings menu, the rate-us dialog, Play Games sign-in and reporting, and attribution
 * stats through scripted input, checking the lines each run writes out. Finish ends one run from a
 * given start button, and several tests count finished runs with it. Restart stands for the next
 * app start, where kept choices are checked.
 */
using GooglePlayGames;
using SA.Android.BillingV3;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests : Play
{
	private string Finish(string start)
	{
		// Clicks the given button, then the gift half a second later; the returned text is what
		// that run printed.
		return Run("click " + start, "wait 0.5", "click Game Gift", "wait 1");
	}

	private string SoundIcon => Scene.Get<Image>(Menu<SettingsMenu>(MenuState.Settings), "sound").sprite.name;

	[Fact]
	public void SettingsMuteRateHelpAndBack()
	{
		SkipTutorial();
		Run("wait 1", "click Main DisplaySettings", "wait 1");
		// Sound is muted first, so the RateUs click plays no click sound, yet the dialog still
		// opens.
		Assert.DoesNotContain("[sound] click", Run("click Settings Mute", "click Settings RateUs", "wait 1"));
		Assert.Equal("sound-off", SoundIcon);
		Assert.Contains("[dialog]", Out);
		string unmute = Run("dialog no", "click Settings Mute", "wait 1");
		Assert.Contains("[sound] click", unmute);
		Assert.Contains("[music] music", unmute);
		Assert.Equal("sound-on", SoundIcon);

		Assert.Contains("[Main]", Run("back", "wait 1", "show"));
		Run("click Main DisplaySettings", "wait 1", "click Settings DisplayHelp", "wait 1");
		Assert.True(Menu<GameMenu>(MenuState.Game).GameData.CheckTutorial());
		Assert.Contains("[Game]", Run("show"));
	}

	/// <summary>
	/// Either one muted: the button unmutes both; neither: it mutes both.
	/// </summary>
	[Theory]
	[InlineData(false, false)]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void MuteSetsSoundAndMusicTogether(bool sound, bool music)
	{
		// Saved before the first Run so the settings menu starts from these mute values.
		new SaveController().Save("SoundModel", new SoundModel { mute = sound });
		new SaveController().Save("MusicModel", new MusicModel { mute = music });
		Run("wait 1", "click Main DisplaySettings", "wait 1", "click Settings Mute");
		SettingsMenu settings = Menu<SettingsMenu>(MenuState.Settings);
		Assert.Equal(!(sound || music), settings.SoundData.GetMute());
		Assert.Equal(!(sound || music), settings.MusicData.GetMute());
	}

	[Theory]
	[InlineData("yes")]
	[InlineData("no")]
	public void RateUsAsksAfterRunsThenWaitsOrStops(string answer)
	{
		SkipTutorial();
		Run("wait 1");
		// The first finished run asks nothing and the second opens the dialog; after either answer
		// the next two runs stay quiet.
		Assert.DoesNotContain("[dialog]", Finish("Main StartGame"));
		Assert.Contains("[dialog]", Finish("Lose Restart"));
		Assert.Equal(answer == "yes", Run("dialog " + answer).Contains("[rate] open"));
		Assert.DoesNotContain("[dialog]", Finish("Lose Restart") + Finish("Lose Restart"));

		// The next start: a refusal's cooldown is kept, and so is a rating.
		Restart();
		Run("wait 1");
		Assert.DoesNotContain("[dialog]", Finish("Main StartGame") + Finish("Lose Restart"));
	}

	/// <summary>
	/// With no cooldown a refusal asks again after N more runs; the count starts over with each start.
	/// </summary>
	[Fact]
	public void RateUsCountsFinishedRunsOfThisStart()
	{
		SkipTutorial();
		Scene.Set(Resources.Load<DataConfig>("DataConfig").Social, "rateCooldown", 0);
		// This run belongs to the earlier start and does not count toward the prompt after
		// Restart.
		Run("wait 1", "click Main StartGame", "wait 0.5", "click Game Gift", "wait 1");
		Restart();
		Scene.Set(Resources.Load<DataConfig>("DataConfig").Social, "rateCooldown", 0);
		Run("wait 1");
		// Trace of this start: run 1 no dialog, run 2 dialog then refused, run 3 no dialog, run 4
		// dialog again, so with no cooldown a refusal returns two runs later.
		Assert.DoesNotContain("[dialog]", Finish("Main StartGame"));
		Assert.Contains("[dialog]", Finish("Lose Restart") + Run("dialog no"));
		Assert.DoesNotContain("[dialog]", Finish("Lose Restart"));
		Assert.Contains("[dialog]", Finish("Lose Restart"));
	}

	[Fact]
	public void ScoresAndAchievementsReachPlayGames()
	{
		SkipTutorial();
		// Marks the elf product paid so the later Buy click completes.
		AndroidInAppPurchaseManager.MarkPaidForTest(Scene.ElfProduct);
		Assert.Contains("[social] signed in", Run("wait 1"));
		string run = Run("click Main StartGame", "wait 0.5", "aim", "wait 1", "click Game Gift", "wait 1");
		Assert.Contains("[social] achievement score-10 10%", run);
		Assert.Contains("[social] score 1 on YOUR_LEADERBOARD_ID", run);
		Assert.Contains("[social] achievement games-5 20%", run);
		Assert.Contains("[social] achievement first-share 100%", Run("click BestScore Share", "wait 1"));

		string buy = Run("click BestScore DisplayMain", "wait 1", "click Main DisplayCharacter", "wait 1", "click Character Buy elf", "wait 1");
		// Buying the elf reports both the character and the location achievements in one step.
		Assert.Contains("[social] achievement all-characters 0%", buy);
		Assert.Contains("[social] achievement all-locations 100%", buy);
		Assert.Contains("[social] leaderboards UI", Run("click Character DisplayMain", "wait 1", "click Main Leaderboard"));
		Assert.Contains("[social] achievements UI", Run("click Main Achievements"));
	}

	/// <summary>
	/// A declined sign-in or a sign-out is kept: later starts do not ask until the player opens the leaderboard.
	/// </summary>
	[Fact]
	public void SignInKeptOrDropped()
	{
		// Makes the first sign-in fail; the decline must then survive Restart.
		PlayGamesPlatform.DeclineSignIn = true;
		Assert.Contains("[social] sign-in declined", Run("wait 1"));
		Restart();
		Assert.DoesNotContain("[social] sign", Run("wait 1"));
		// Opening the leaderboard signs in, but that click shows no leaderboard UI.
		string board = Run("click Main Leaderboard");
		Assert.Contains("[social] signed in", board);
		Assert.DoesNotContain("UI", board);
		Restart();
		Assert.Contains("[social] signed in", Run("wait 1"));
		// A sign-out is then kept across Restart the same way a decline is.
		PlayGamesPlatform.Instance.SignOut();
		Restart();
		Assert.DoesNotContain("[social] sign", Run("wait 1"));
	}

	[Fact]
	public void StatsKeepConversionDataAndReportPurchaseAttempts()
	{
		AppsFlyer.SetConversionData("{\"af_status\":\"Non-organic\",\"media_source\":\"ads_net\",\"campaign\":\"winter\"}");
		string shop = Run("wait 1", "click Main DisplayCharacter", "wait 1", "click Character NoAds");
		// The attribution event carries the product id of the no-ads purchase attempt.
		Assert.Contains("[attribution] event BUY NO ADS [type, PURCHASE], [purchase_id, " + Scene.NoAdsProduct + "]", shop);
		Restart();
		Assert.True(new SaveController().Load("StatsModel", out StatsModel stats));
		// Campaign and media source taken from the conversion JSON are read back from the saved
		// StatsModel.
		Assert.Equal(("winter", "ads_net"), (stats.campaign, stats.mediaSource));
	}
}
