// Stand-in for the AppsFlyer install-attribution SDK (no attribution service here); written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	const string Organic = "{\"af_status\":\"Organic\",\"media_source\":\"organic\",\"campaign\":\"none\"}";

	static string conversionData;
	static readonly List<(string target, string method)> pending = new List<(string, string)>();
	static Relay relay;

	/// <summary>Host: the install's conversion data (JSON) that loadConversionData delivers; organic when unset.</summary>
	public static void SetConversionData(string json) { conversionData = json; }

	/// <summary>
	/// The key is only printed here; the AppsFlyer SDK passes it to its native tracker.
	/// </summary>
	public static void setAppsFlyerKey(string key) { Console.WriteLine($"[attribution] dev key {key}"); }

	public static void setAppID(string appID) { Console.WriteLine($"[attribution] app id {appID}"); }

	public static void createValidateInAppListener(string objectName, string callbackMethod, string callbackFailedMethod)
	{
		Console.WriteLine($"[attribution] in-app validation answers {objectName}.{callbackMethod} / {callbackFailedMethod}");
	}

	/// <summary>Delivers the conversion data on the next frame to objectName's callbackMethod, as the SDK's native side does.</summary>
	public static void loadConversionData(string objectName, string callbackMethod, string callbackFailedMethod)
	{
		Console.WriteLine($"[attribution] load conversion data for {objectName}.{callbackMethod}");
		pending.Add((objectName, callbackMethod));
		if (relay == null)
			relay = new GameObject("AppsFlyer").AddComponent<Relay>();
	}

	public static void trackAppLaunch() { Console.WriteLine("[attribution] app launch"); }

	/// <summary>
	/// This stub only prints the event, where the AppsFlyer SDK sends it as an in-app event to the
	/// AppsFlyer service.
	/// </summary>
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Console.WriteLine($"[attribution] event {eventName} {string.Join(", ", eventValues)}");
	}

	internal static void Reset()
	{
		conversionData = null;
		pending.Clear();
		relay = null;
	}

	class Relay : MonoBehaviour
	{
		void Update()
		{
			string json = conversionData ?? Organic;
			foreach ((string target, string method) in pending.ToArray())
			{
				GameObject go = GameObject.Find(target);
				Console.WriteLine(go == null ? $"[attribution] conversion data lost: no object {target}" : $"[attribution] conversion data {json}");
				if (go != null)
					go.SendMessage(method, json);
			}
			pending.Clear();
			relay = null;
			Destroy(gameObject);
		}
	}
}
