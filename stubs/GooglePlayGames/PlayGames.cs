// Stand-in for the Google Play Games plug-in (no Play Games service here); written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames.Native.Cwrapper
{
	public static class Types
	{
		public enum AuthOperation { SIGN_IN, SIGN_OUT }
	}

	public static class CommonErrorStatus
	{
		public enum AuthStatus { VALID, ERROR_NOT_AUTHORIZED }
	}
}

namespace GooglePlayGames.Native
{
	public static class NativeClient
	{
		public static Types.AuthOperation LastOperation { get; internal set; }
		public static CommonErrorStatus.AuthStatus LastStatus { get; internal set; }

		public static event Action StatusChanged;

		internal static void Changed() { StatusChanged?.Invoke(); }

		internal static void Reset()
		{
			LastOperation = default;
			LastStatus = default;
			StatusChanged = null;
		}
	}
}

namespace GooglePlayGames
{
	/// <summary>The Play Games service and its signed-in player.</summary>
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		/// <summary>Best score kept per leaderboard.</summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		/// <summary>Highest reported percent per achievement.</summary>
		public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
		/// <summary>Incremented steps per achievement.</summary>
		public static readonly Dictionary<string, int> Steps = new Dictionary<string, int>();
		/// <summary>Host: the player refuses to sign in (sign-in fails as not authorized).</summary>
		public static bool DeclineSignIn;

		static PlayGamesPlatform instance;
		bool signedIn;

		public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;
		/// <summary>
		/// While signed in, this stub always gives this fixed id and the name "Player", not a real
		/// player's profile; when signed out, both are empty strings.
		/// </summary>
		public string id => signedIn ? "g1000000001" : "";
		public string userName => signedIn ? "Player" : "";
		public bool authenticated => signedIn;

		public bool IsAuthenticated() { return signedIn; }

		/// <summary>
		/// Signs in at once unless DeclineSignIn is set, shows no sign-in UI and runs the callback
		/// before returning, whereas a real Play Games sign-in is asynchronous.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			signedIn = !DeclineSignIn;
			NativeClient.LastOperation = Types.AuthOperation.SIGN_IN;
			NativeClient.LastStatus = signedIn ? CommonErrorStatus.AuthStatus.VALID : CommonErrorStatus.AuthStatus.ERROR_NOT_AUTHORIZED;
			Console.WriteLine(signedIn ? $"[social] signed in as {userName}" : "[social] sign-in declined");
			callback?.Invoke(signedIn);
		}

		/// <summary>The player signs out (as from the Play Games UI).</summary>
		public void SignOut()
		{
			signedIn = false;
			NativeClient.LastOperation = Types.AuthOperation.SIGN_OUT;
			Console.WriteLine("[social] signed out");
			NativeClient.Changed();
		}

		bool Report(string what, Action<bool> callback)
		{
			Console.WriteLine(signedIn ? $"[social] {what}" : $"[social] {what}: not signed in");
			callback?.Invoke(signedIn);
			return signedIn;
		}

		/// <summary>
		/// Keeps only the best score locally in Scores; nothing is sent to a leaderboard service.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Report($"score {score} on {board}", callback))
				Scores[board] = Math.Max(score, Scores.GetValueOrDefault(board, long.MinValue));
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (Report($"achievement {achievementID} {progress:0.##}%", callback))
				Progress[achievementID] = Math.Max(progress, Progress.GetValueOrDefault(achievementID));
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (Report($"achievement {achievementID} +{steps} steps", callback))
				Steps[achievementID] = Steps.GetValueOrDefault(achievementID) + steps;
		}

		/// <summary>
		/// Only logs the call; no UI is shown in this stub.
		/// </summary>
		public void ShowAchievementsUI() { Console.WriteLine("[social] achievements UI"); }

		public void ShowLeaderboardUI() { Console.WriteLine("[social] leaderboards UI"); }

		public void ShowLeaderboardUI(string board) { Console.WriteLine($"[social] leaderboard {board} UI"); }

		internal static void Reset()
		{
			instance = null;
			DeclineSignIn = false;
			Scores.Clear();
			Progress.Clear();
			Steps.Clear();
			NativeClient.Reset();
		}
	}
}
