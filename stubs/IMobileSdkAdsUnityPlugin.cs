// Stand-in for the i-mobile ad SDK's Unity plug-in: not the SDK, and no ad network is reached. It keeps the spots
// registered and started; showing a started full-screen spot writes a line and tells each observer, by the name of
// its GameObject, that the ad was shown and then closed; a started banner spot writes a line; any other spot fails.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { BANNER }
	public enum AdAlignPosition { CENTER }
	public enum AdValignPosition { TOP }

	static readonly HashSet<string> inlineSpots = new HashSet<string>(), fullScreenSpots = new HashSet<string>(), started = new HashSet<string>();
	static readonly List<string> observers = new List<string>();

	public static void registerInline(string publisherId, string mediaId, string spotId) { inlineSpots.Add(spotId); }

	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { fullScreenSpots.Add(spotId); }

	public static void start(string spotId) { started.Add(spotId); }

	public static void addObserver(string gameObjectName)
	{
		if (!observers.Contains(gameObjectName)) observers.Add(gameObjectName);
	}

	public static void show(string spotId)
	{
		if (!fullScreenSpots.Contains(spotId) || !started.Contains(spotId)) {
			Tell("imobileSdkAdsSpotDidFail", spotId + ":NOT_READY");
			return;
		}
		Engine.Log("i-mobile: interstitial ad shown (" + spotId + ")");
		Tell("imobileSdkAdsSpotDidShow", spotId);
		Tell("imobileSdkAdsSpotDidClose", spotId);
	}

	public static void show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign)
	{
		if (!inlineSpots.Contains(spotId) || !started.Contains(spotId)) {
			Tell("imobileSdkAdsSpotDidFail", spotId + ":NOT_READY");
			return;
		}
		Engine.Log("i-mobile: " + type + " ad requested at " + align + " " + valign + " (" + spotId + ")");
	}

	static void Tell(string method, string value)
	{
		foreach (var name in observers) {
			var observer = GameObject.Find(name);
			if (observer != null) observer.SendMessage(method, value);
		}
	}
}
