// Stand-in for the Heyzap ad network SDK (no ad network here); written from the game's calls.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public delegate void NetworkCallbackListener(string network, string callback);

		public static class NetworkCallback
		{
			public const string SHOW = "show";
			public const string HIDE = "hide";
			public const string CLICK = "click";
			public const string CHARTBOOST_MOREAPPS_CLICK = "moreapps_click";
			public const string AUDIO_STARTING = "audio_starting";
			public const string AUDIO_FINISHED = "audio_finished";
			public const string INCENTIVIZED_RESULT_COMPLETE = "incentivized_result_complete";
			public const string INCENTIVIZED_RESULT_INCOMPLETE = "incentivized_result_incomplete";
		}

		internal static bool started;
		static NetworkCallbackListener network;

		/// <summary>
		/// The publisher ID is only logged and the flags are ignored; no ad network is contacted.
		/// </summary>
		public static void Start(string publisherID, int flags)
		{
			started = true;
			Console.WriteLine($"[ads] start, publisher {publisherID}");
		}

		public static void SetNetworkCallbackListener(NetworkCallbackListener listener) { network = listener; }

		/// <summary>
		/// Does nothing in this stub, so its own console lines still appear.
		/// </summary>
		public static void HideDebugLogs() {}

		/// <summary>Plays an ad through the states it passes, telling the display and network listeners.</summary>
		internal static void Show(string kind, string tag, Action<string, string> display, bool available, bool rewarded = false)
		{
			tag ??= "default";
			if (!available)
			{
				Console.WriteLine($"[ads] {kind} ({tag}) not available");
				display("failed", tag);
				return;
			}
			Console.WriteLine($"[ads] show {kind} ({tag})");
			string[] states = rewarded
				? new[] { NetworkCallback.SHOW, NetworkCallback.AUDIO_STARTING, NetworkCallback.AUDIO_FINISHED, NetworkCallback.INCENTIVIZED_RESULT_COMPLETE, NetworkCallback.HIDE }
				: new[] { NetworkCallback.SHOW, NetworkCallback.AUDIO_STARTING, NetworkCallback.AUDIO_FINISHED, NetworkCallback.HIDE };
			foreach (string state in states)
			{
				display(state, tag);
				network?.Invoke("heyzap", state);
			}
		}

		internal static void Reset()
		{
			started = false;
			network = null;
			HZInterstitialAd.listener = null;
			HZIncentivizedAd.listener = null;
			HZIncentivizedAd.fetched = false;
			HZBannerAd.visible = false;
		}
	}

	public class HZShowOptions
	{
		public string Tag { get; set; }
	}

	public class HZIncentivizedShowOptions : HZShowOptions {}

	public class HZBannerShowOptions : HZShowOptions
	{
		public const string POSITION_BOTTOM = "bottom";

		public string Position { get; set; }
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		internal static AdDisplayListener listener;

		public static bool IsAvailable(string tag = null) { return HeyzapAds.started; }

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		public static void Show() { ShowWithOptions(null); }

		public static void ShowWithOptions(HZShowOptions options)
		{
			HeyzapAds.Show("interstitial", options?.Tag, (s, t) => listener?.Invoke(s, t), IsAvailable());
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		internal static AdDisplayListener listener;
		internal static bool fetched;

		public static bool IsAvailable(string tag = null) { return fetched; }

		public static void Fetch()
		{
			fetched = HeyzapAds.started;
			Console.WriteLine(fetched ? "[ads] fetch rewarded video" : "[ads] fetch rewarded video failed: not started");
		}

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		public static void Show() { ShowWithOptions(null); }

		public static void ShowWithOptions(HZIncentivizedShowOptions options)
		{
			HeyzapAds.Show("rewarded video", options?.Tag, (s, t) => listener?.Invoke(s, t), IsAvailable(), true);
		}
	}

	public static class HZVideoAd
	{
		public static bool IsAvailable(string tag = null) { return HeyzapAds.started; }

		public static void Show() { ShowWithOptions(null); }

		public static void ShowWithOptions(HZShowOptions options)
		{
			HeyzapAds.Show("video", options?.Tag, (s, t) => {}, IsAvailable());
		}
	}

	public static class HZBannerAd
	{
		/// <summary>Whether a banner is on screen.</summary>
		public static bool visible;

		/// <summary>
		/// Nothing is drawn; visible only records whether Start was called.
		/// </summary>
		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			visible = HeyzapAds.started;
			Console.WriteLine(visible ? $"[ads] banner shown at {options.Position} ({options.Tag ?? "default"})" : "[ads] banner not available");
		}

		public static void Hide()
		{
			visible = false;
			Console.WriteLine("[ads] banner hidden");
		}
	}
}
