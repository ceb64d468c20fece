using UnityEngine;
using System;
using System.Collections.Generic;

#if UNITY_ANDROID

using GooglePlayGames;
using GooglePlayGames.Native;
using strange.extensions.context.api;

#endif

public class SocialController : ISocialData, ISocialCommand, ISocialListener
{
	const string SocialModel = "SocialModel";

	SocialModel socialModel;

	Event onRateEvent = delegate { };

	public event Event onRate { add { this.onRateEvent += value; } remove { this.onRateEvent -= value; } }

	[Inject]
	public IConfigData ConfigData { get; set; }

	[Inject]
	public ISaveCommand SaveCommand { get; set; }

	[Inject]
	public IGameListener GameListener { get; set; }

	public string GetAchievementTitle(string achievementID)
	{
#if UNITY_ANDROID
		if (CheckGooglePlay())
		{
			GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(achievementID);

			return gpAchievement.Name;
		}
#endif

		return string.Empty;
	}

	public string GetAchievementDescription(string achievementID)
	{
#if UNITY_ANDROID
		if (CheckGooglePlay())
		{
			GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(achievementID);

			return gpAchievement.Description;
		}
#endif

		return string.Empty;
	}

	public int GetAchievementProgress(string achievementID)
	{
#if UNITY_ANDROID
		if (CheckGooglePlay())
		{
			GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(achievementID);

			return gpAchievement.CurrentSteps;
		}
#endif

		return 0;
	}

	public int GetAchievementTarget(string achievementID)
	{
#if UNITY_ANDROID
		if (CheckGooglePlay())
		{
			GPAchievement gpAchievement = GooglePlayManager.Instance.GetAchievement(achievementID);

			return gpAchievement.TotalSteps;
		}
#endif

		return 0;
	}

	public string GetAchievementType(string achievementID)
	{
		AchievementConfig achievementConfig = ConfigData.GetAchievementConfig(achievementID);

		return achievementConfig.Type;
	}

	public Texture2D GetAchievementIcon(string achievementID)
	{
		return null;
	}

	public string GetAchievementID(string name)
	{
		AchievementConfig[] achievementConfigs = ConfigData.GetAchievementConfigs();

		foreach (AchievementConfig achievementConfig in achievementConfigs)
		{
			string achievementName = achievementConfig.Name;
			string achievementID = achievementConfig.ID;

			if (name.Equals(achievementName))
			{
				return achievementID;
			}
		}

		return string.Empty;
	}

	public List<string> GetAchievementIDs()
	{
		List<string> achievementIDs = new List<string>();

		AchievementConfig[] achievementConfigs = ConfigData.GetAchievementConfigs();

		foreach (AchievementConfig achievementConfig in achievementConfigs)
		{
			string achievementID = achievementConfig.ID;

			achievementIDs.Add(achievementID);
		}

		return achievementIDs;
	}

	public List<string> GetAchievementIDs(string type)
	{
		List<string> achievementIDs = new List<string>();

		AchievementConfig[] achievementConfigs = ConfigData.GetAchievementConfigs();

		foreach (AchievementConfig achievementConfig in achievementConfigs)
		{
			if (type.Equals(achievementConfig.Type))
			{
				string achievementID = achievementConfig.ID;

				achievementIDs.Add(achievementID);
			}
		}

		return achievementIDs;
	}

	public bool CheckRateUs()
	{
		return socialModel.rate;
	}

	public bool CheckGooglePlay()
	{
#if UNITY_ANDROID
		return PlayGamesPlatform.Instance.IsAuthenticated();
#else
		return false;
#endif
	}

	public bool CheckConnection()
	{
		return !socialModel.disconnect;
	}

	public bool CheckInternet()
	{
		switch (Application.internetReachability)
		{
			case NetworkReachability.NotReachable:
				return false;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				return true;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return true;
		
			default:
				return false;
		}
	}

	public bool CheckRateFrequency()
	{
		SocialConfig socialConfig = ConfigData.GetSocialConfig();

		int rateFrequency = socialConfig.RateFrequency;

		return socialModel.finishCount >= rateFrequency;
	}

	public bool CheckRateCooldown()
	{
		int unixTime = GetUnixTime();

		return unixTime >= socialModel.time;
	}

	public void ShowRateUs()
	{
		string title = "Loving Santa Madness?";
		string text = "Tell the world and write a review!";
		string positive = "Ok";
		string negative = "Next time";
	
		AndroidDialog androidDialog = AndroidDialog.Create(title, text, positive, negative);

		androidDialog.ActionComplete += OnRateUs;
	}

	public void UpdateRateTime()
	{
		SocialConfig socialConfig = ConfigData.GetSocialConfig();

		int rateCooldown = socialConfig.RateCooldown;

		socialModel.time = GetUnixTime(rateCooldown);

		Save();
	}

	public void ShowAchievements()
	{
#if UNITY_ANDROID
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			Social.ShowAchievementsUI();
		}

		else
		{
			PlayGamesPlatform.Instance.Authenticate(OnPlayerAuth);
		}
#endif
	}

	public void UnlockAchievementProgress(string achievementID)
	{
#if UNITY_ANDROID
		if (CheckGooglePlay())
		{
			Social.ReportProgress(achievementID, 100d, delegate (bool result)
			{
			});
		}
#endif
	}

	public void SetAchievementProgress(string achievementID, int value)
	{
		AchievementConfig achievementConfig = ConfigData.GetAchievementConfig(achievementID);

		int target = achievementConfig.Target;

		float percentage = (float)value / target * 100f;
	
#if UNITY_ANDROID
		if (CheckGooglePlay())
		{
			Social.ReportProgress(achievementID, percentage, delegate (bool result)
			{
			});
		}
#endif
	}

	public void IncrementAchievementProgress(string achievementID, int value)
	{
#if UNITY_ANDROID
		if (CheckGooglePlay())
		{
			PlayGamesPlatform.Instance.IncrementAchievement(achievementID, value, delegate (bool result)
			{
			});
		}
#endif
	}

	public void ShowLeaderboards()
	{
#if UNITY_ANDROID
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			Social.ShowLeaderboardUI();
		}

		else
		{
			PlayGamesPlatform.Instance.Authenticate(OnPlayerAuth);
		}
#endif
	}

	public void ShowLeaderboard(string leaderboardID)
	{
#if UNITY_ANDROID
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
		}

		else
		{
			PlayGamesPlatform.Instance.Authenticate(OnPlayerAuth);
		}
#endif
	}

	public void SubmitScore(string leaderboardID, int score)
	{
#if UNITY_ANDROID
		Social.ReportScore(score, leaderboardID, delegate (bool result)
		{
		});
#endif
	}

	[PostConstruct]
	public void PostConstruct()
	{
		Load();

		Listen();
	}

	void Load()
	{
		bool loaded = SaveCommand.Load(SocialModel, out socialModel);

		if (!loaded)
		{
			socialModel = new SocialModel();

			Save();
		}

		socialModel.finishCount = 0;

#if UNITY_ANDROID
		PlayGamesPlatform.Activate();

		if (CheckConnection())
		{
			Social.localUser.Authenticate(OnPlayerAuth);
		}
#endif
	}

	void Save()
	{
		SaveCommand.Save(SocialModel, socialModel);
	}

	void Listen()
	{
		GameListener.onFinish += OnFinishGame;
	}

	void OnFinishGame()
	{
		if (!socialModel.rate)
		{
			++socialModel.finishCount;

			bool frequency = CheckRateFrequency();
			bool cooldown = CheckRateCooldown();

			if (frequency && cooldown)
			{
				socialModel.finishCount = 0;

				ShowRateUs();
			}
		}
	}

	void OnRateUs(AndroidDialogResult result)
	{
		switch (result)
		{
			case AndroidDialogResult.YES:
				
				string url = "https://play.google.com/store/apps/details?id=com.ixrizo.santa";

				AndroidNativeUtility.OpenAppRatingPage(url);

				socialModel.rate = true;

				Save();

				onRateEvent();

				break;

			case AndroidDialogResult.NO:
				
				UpdateRateTime();

				break;
		}
	}

	void OnPlayerAuth(bool result)
	{
#if UNITY_ANDROID

		bool internet = CheckInternet();
		bool signIn = NativeClient.LastOperation == GooglePlayGames.Native.Cwrapper.Types.AuthOperation.SIGN_IN;
		bool status = NativeClient.LastStatus == GooglePlayGames.Native.Cwrapper.CommonErrorStatus.AuthStatus.ERROR_NOT_AUTHORIZED;

		if (result == false && internet != false && signIn != false && status != false)
		{
			socialModel.disconnect = true;

			Save();
		}

		else
		{
			NativeClient.StatusChanged += OnPlayerUnauth;

			socialModel.disconnect = false;

			Save();
		}

#endif
	}

	void OnPlayerUnauth()
	{
#if UNITY_ANDROID
		bool signOut = NativeClient.LastOperation == GooglePlayGames.Native.Cwrapper.Types.AuthOperation.SIGN_OUT;

		if (signOut)
		{
			socialModel.disconnect = true;

			Save();
		}

		NativeClient.StatusChanged -= OnPlayerUnauth;
#endif
	}

	int GetUnixTime()
	{
		DateTime utcTime = DateTime.UtcNow;

		DateTime epoch = new DateTime(1970, 01, 01);

		return (int)utcTime.Subtract(epoch).TotalSeconds;
	}

	int GetUnixTime(int seconds)
	{
		DateTime utcTime = DateTime.UtcNow;

		DateTime epoch = new DateTime(1970, 01, 01);

		return (int)utcTime.Subtract(epoch).TotalSeconds + seconds;
	}
}
