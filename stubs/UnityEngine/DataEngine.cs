// Stand-in for the Unity engine's data parts (ScriptableObject, Resources, PlayerPrefs, Application, Screen); written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>
		/// Resources come from a dictionary the host fills. Player prefs live in memory and, once
		/// the host names a file, are loaded from it and written back as escaped, tab-separated
		/// lines.
		/// </summary>
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string prefsFile;

		public static void AddResource(string path, Object asset) => resources[path] = asset;

		public static string PrefsFile
		{
			get => prefsFile;
			set
			{
				prefsFile = value;
				if (value != null && File.Exists(value))
				{
					foreach (string line in File.ReadAllLines(value))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
						{
							prefs[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
					}
				}
			}
		}

		public static bool QuitRequested { get; internal set; }

		internal static void SavePrefs()
		{
			if (prefsFile == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in prefs)
			{
				lines.Add(Escape(pair.Key) + "\t" + Escape(pair.Value));
			}
			File.WriteAllLines(prefsFile, lines);
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}

		static partial void ResetData()
		{
			resources.Clear();
			prefs.Clear();
			prefsFile = null;
			Random.InitState(0);
			Application.targetFrameRate = -1;
			Application.runInBackground = false;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			QuitRequested = false;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object asset) ? asset : null;

		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class PlayerPrefs
	{
		public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);

		public static string GetString(string key) => Engine.prefs.TryGetValue(key, out string value) ? value : "";

		/// <summary>
		/// Rewrites the whole file on every call, whereas Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Engine.prefs[key] = value;
			Engine.SavePrefs();
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			Engine.QuitRequested = true;
			Engine.Quit();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed portrait size, unlike Unity, which reports the real window or display size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}
}
