// Stand-in for the Google Mobile Ads plug-in (an ad service): a load succeeds at once and raises
// AdLoaded; the ads write what they show. No ad server is reached.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }
	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public readonly int width, height;
		public AdSize(int width, int height) { this.width = width; this.height = height; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public readonly List<string> keywords = new List<string>();
		public Gender gender;
		public DateTime birthday;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddKeyword(string keyword) { request.keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { request.gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { request.birthday = birthday; return this; }
			public AdRequest Build() { return request; }
		}
	}

	public abstract class Ad
	{
		protected readonly string adUnitId;
		protected bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		protected Ad(string adUnitId) { this.adUnitId = adUnitId; }

		/// <summary>
		/// In this stub LoadAd ignores the request and succeeds at once, raising AdLoaded before it
		/// returns; the real plug-in loads over the network later and can raise AdFailedToLoad,
		/// which this stub never raises.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : Ad
	{
		readonly AdPosition position;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { this.position = position; }
		public void Show() { Console.WriteLine("AdMob: banner shown at " + position + " (" + adUnitId + ")"); }
		public void Destroy() { loaded = false; Console.WriteLine("AdMob: banner at " + position + " removed"); }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) : base(adUnitId) { }
		public bool IsLoaded() { return loaded; }
		public void Show() { Console.WriteLine("AdMob: interstitial shown (" + adUnitId + ")"); }
		public void Destroy() { loaded = false; Console.WriteLine("AdMob: interstitial removed"); }
	}
}
