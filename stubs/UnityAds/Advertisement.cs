// Stand-in for Unity Ads (an ad service): initialising makes it ready; a video shown ends at once as
// finished. No ad server is reached.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; internal set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
			Console.WriteLine("UnityAds: initialized (" + appId + ")");
		}

		public static bool IsReady() { return isInitialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("UnityAds: video shown");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
