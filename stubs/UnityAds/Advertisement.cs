// Stand-in for Unity Ads (an ad service): initialising, which the service does in the background, ends
// a frame later, and a video is ready two seconds after it began; a video shown ends at once as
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
		static float? startedAt;
		public static bool isInitialized { get { return startedAt < Time.time; } }

		public static void Initialize(string appId, bool testMode)
		{
			if (startedAt == null) startedAt = Time.time;
			Console.WriteLine("UnityAds: initializing (" + appId + ")");
		}

		internal static void Reset() { startedAt = null; }

		public static bool IsReady() { return startedAt + 2 < Time.time; }

		/// <summary>
		/// zoneId is ignored, so every placement gives the same result.
		/// </summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("UnityAds: video shown");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
