// Stand-in for the Unity engine's Social API and social platform contracts (no engine here); written from the game's calls.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The engine's default platform: no service behind it, nobody signed in.</summary>
	class Local : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public string id => "";
		public string userName => "";
		public bool authenticated => false;

		static void Fail(string what, Action<bool> callback)
		{
			Console.WriteLine($"[social] {what}: no social platform");
			callback?.Invoke(false);
		}

		/// <summary>
		/// Sign-in here always answers false and leaves the user unauthenticated, unlike Unity's
		/// own Local platform, which signs in an offline user and reports success.
		/// </summary>
		public void Authenticate(Action<bool> callback) { Fail("sign-in", callback); }
		public void ReportScore(long score, string board, Action<bool> callback) { Fail($"score {score} on {board}", callback); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Fail($"achievement {achievementID}", callback); }
		public void ShowAchievementsUI() { Fail("achievements UI", null); }
		public void ShowLeaderboardUI() { Fail("leaderboards UI", null); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get => active ??= new Local();
			set => active = value;
		}

		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}

	public static partial class Engine
	{
		static partial void ResetSocial()
		{
			Social.Active = null;
			GooglePlayGames.PlayGamesPlatform.Reset();
			Heyzap.HeyzapAds.Reset();
			AppsFlyer.Reset();
			SA.Android.BillingV3.AndroidInAppPurchaseManager.Reset();
			AndroidNotificationManager.Reset();
			AndroidDialog.Reset();
			GooglePlayManager.Reset();
			strange.extensions.context.impl.MVCSContext.Reset();
		}
	}
}
