// Stand-in for the Android Native plug-in's share, notification, dialog, rating page and Play achievement parts (no device here); written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SA.Android.Social
{
	public static class AndroidSocialGate
	{
		public static void StartShareIntent(string caption, string message, string packageNamePattern)
		{
			StartShareIntent(caption, message, null, packageNamePattern);
		}

		public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
		{
			string app = string.IsNullOrEmpty(packageNamePattern) ? "any app" : $"app matching \"{packageNamePattern}\"";
			Console.WriteLine($"[share] to {app}: \"{caption}\" \"{message}\"{Image(texture)}");
		}

		public static void StartGooglePlusShare(string message, Texture2D texture)
		{
			Console.WriteLine($"[share] to Google+: \"{message}\"{Image(texture)}");
		}

		public static void SendMail(string caption, string message, string subject, string recipients, Texture2D texture)
		{
			Console.WriteLine($"[share] mail to {recipients}, \"{subject}\": \"{caption}\" \"{message}\"{Image(texture)}");
		}

		static string Image(Texture2D texture) { return texture != null ? " with image" : ""; }
	}
}

public class AndroidNotificationManager
{
	/// <summary>Scheduled local notifications, kept until cancelled; FireTime in UTC.</summary>
	public static readonly List<(int Id, string Title, string Message, DateTime FireTime)> Scheduled = new List<(int, string, string, DateTime)>();
	static int lastId;

	public static AndroidNotificationManager Instance { get; } = new AndroidNotificationManager();

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		Scheduled.Add((++lastId, title, message, DateTime.UtcNow.AddSeconds(seconds)));
		Console.WriteLine($"[notify] #{lastId} in {seconds} s: {title}: {message}");
		return lastId;
	}

	public void CancelAllLocalNotifications()
	{
		Console.WriteLine($"[notify] cancel all ({Scheduled.Count})");
		Scheduled.Clear();
	}

	internal static void Reset()
	{
		Scheduled.Clear();
		lastId = 0;
	}
}

public class AndroidDialog
{
	static readonly List<AndroidDialog> open = new List<AndroidDialog>();

	public readonly string Title;
	public readonly string Message;

	/// <summary>Takes the game's handlers of its own AndroidDialogResult (declared in the game, which this assembly cannot see).</summary>
	public Callbacks ActionComplete = new Callbacks();

	public class Callbacks
	{
		Delegate calls;

		public static Callbacks operator +(Callbacks callbacks, Delegate call)
		{
			callbacks.calls = Delegate.Combine(callbacks.calls, call);
			return callbacks;
		}

		internal void Invoke(string result)
		{
			foreach (Delegate call in calls?.GetInvocationList() ?? Array.Empty<Delegate>())
				call.Method.Invoke(call.Target, BindingFlags.DoNotWrapExceptions, null, new[] { Enum.Parse(call.Method.GetParameters()[0].ParameterType, result) }, null);
		}
	}

	AndroidDialog(string title, string message)
	{
		Title = title;
		Message = message;
	}

	/// <summary>The dialog on top of the screen, waiting for an answer; null if none.</summary>
	public static AndroidDialog Current => open.Count > 0 ? open[^1] : null;

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		AndroidDialog dialog = new AndroidDialog(title, message);
		open.Add(dialog);
		Console.WriteLine($"[dialog] {title} {message} [{yes}] [{no}]");
		return dialog;
	}

	/// <summary>Host: the player answers the dialog on top; false if none is open.</summary>
	public static bool Answer(bool yes)
	{
		AndroidDialog dialog = Current;
		if (dialog == null)
		{
			Console.WriteLine("[dialog] none open");
			return false;
		}
		open.Remove(dialog);
		Console.WriteLine($"[dialog] answered {(yes ? "yes" : "no")}");
		dialog.ActionComplete.Invoke(yes ? "YES" : "NO");
		return true;
	}

	internal static void Reset() { open.Clear(); }
}

public static class AndroidNativeUtility
{
	public static void OpenAppRatingPage(string url) { Console.WriteLine($"[rate] open {url}"); }
}

public class GPAchievement
{
	public readonly string Id;
	public readonly string Name;
	public readonly string Description;
	public readonly int TotalSteps;

	internal GPAchievement(string id, string name, string description, int totalSteps)
	{
		Id = id;
		Name = name;
		Description = description;
		TotalSteps = totalSteps;
	}

	/// <summary>Steps reached on the Play Games service: incremented steps or reported percent, whichever is further.</summary>
	public int CurrentSteps
	{
		get
		{
			GooglePlayGames.PlayGamesPlatform.Steps.TryGetValue(Id, out int steps);
			GooglePlayGames.PlayGamesPlatform.Progress.TryGetValue(Id, out double percent);
			return Math.Min(TotalSteps, Math.Max(steps, (int)Math.Round(percent * TotalSteps / 100)));
		}
	}
}

public class GooglePlayManager
{
	static readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();

	public static GooglePlayManager Instance { get; } = new GooglePlayManager();

	/// <summary>Host: an achievement as defined on the Play Games service.</summary>
	public static void AddAchievement(string id, string name, string description, int totalSteps)
	{
		achievements[id] = new GPAchievement(id, name, description, totalSteps);
	}

	/// <summary>The defined achievement, or null for an unknown id.</summary>
	public GPAchievement GetAchievement(string id) { return achievements.GetValueOrDefault(id); }

	internal static void Reset() { achievements.Clear(); }
}
