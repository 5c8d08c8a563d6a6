// Stand-in for the AdColony SDK (an ad service): configured zones have a video; showing one ends at once
// as watched. No ad server is reached.
using System;
using System.Collections.Generic;

public static class AdColony
{
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void VideoFinishedDelegate(bool adWasShown);

	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static VideoFinishedDelegate OnVideoFinished;
	static readonly List<string> zones = new List<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds) { zones.AddRange(zoneIds); }
	public static bool IsVideoAvailable(string zoneId) { return zones.Contains(zoneId); }

	public static void ShowVideoAd(string zoneId)
	{
		Console.WriteLine("AdColony: video shown (" + zoneId + ")");
		OnVideoFinished?.Invoke(true);
	}

	internal static void Reset() { zones.Clear(); OnAdAvailabilityChange = null; OnVideoFinished = null; }
}
