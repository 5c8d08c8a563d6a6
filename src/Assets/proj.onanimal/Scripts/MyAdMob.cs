using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;					// google_mobaile_ads_unity用に必要です.

namespace Belvonix.Ad
{
	/// <summary>
	/// Invoked after an interstitial closes.
	/// </summary>
	public delegate void DgInterstitialAdClosed();

	/// <summary>
	/// Each instance wraps either a banner or an interstitial, depending on which constructor is
	/// used.
	/// </summary>
	public class MyAdMob
	{
		BannerView mBannerView;
		InterstitialAd mInterstitial;
		DgInterstitialAdClosed mInterstitialClosed;
		
		/// <summary>
		/// Private so that no instance exists without an ad unit.
		/// </summary>
		private MyAdMob () {}
		
		
		//--
		// バナー広告
		public MyAdMob(string adUnitId, AdSize size, AdPosition position) {
			// Handlers are attached before LoadAd so the load events are caught.
			mBannerView = new BannerView (adUnitId, size, position);
			// Called when an ad request has successfully loaded.
			this.mBannerView.AdLoaded += this.HandleAdLoaded;
			// Called when an ad request failed to load.
			this.mBannerView.AdFailedToLoad += this.HandleAdFailedToLoad;
			// Called when an ad is clicked.
			this.mBannerView.AdOpened += this.HandleAdOpened;
			// Called when the user returned from the app after an ad click.
			this.mBannerView.AdClosing += this.HandleAdClosing;
			// Called when the user leave the app after an ad click.
			this.mBannerView.AdClosed += this.HandleAdClosed;
			// Called when the ad click caused the user to leave the application.
			this.mBannerView.AdLeftApplication += this.HandleAdLeftApplication;
			// Okey, let see our ad.
			mBannerView.LoadAd (createAdRequest());
		}

		//--
		// インタースティシャル広告
		public MyAdMob(string adUnitId, DgInterstitialAdClosed iClosed) {
			mInterstitial = new InterstitialAd (adUnitId);
			// May be null; HandleAdClosed checks before calling it.
			mInterstitialClosed = iClosed;
			// Called when an ad request has successfully loaded.
			this.mInterstitial.AdLoaded += this.HandleAdLoaded;
			// Called when an ad request failed to load.
			this.mInterstitial.AdFailedToLoad += this.HandleAdFailedToLoad;
			// Called when an ad is clicked.
			this.mInterstitial.AdOpened += this.HandleAdOpened;
			// Called when the user returned from the app after an ad click.
			this.mInterstitial.AdClosing += this.HandleAdClosing;
			// Called when the user leave the app after an ad click.
			this.mInterstitial.AdClosed += this.HandleAdClosed;
			// Called when the ad click caused the user to leave the application.
			this.mInterstitial.AdLeftApplication += this.HandleAdLeftApplication;
			// Okey, let see our ad.
			mInterstitial.LoadAd (createAdRequest());
		}
		
		// バナー広告を生成して設定と画面表示
		public void RequestBanner () {
			string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
			mBannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.Bottom);  
			
			// Called when an ad request has successfully loaded.
			this.mBannerView.AdLoaded += this.HandleAdLoaded;
			// Called when an ad request failed to load.
			this.mBannerView.AdFailedToLoad += this.HandleAdFailedToLoad;
			// Called when an ad is clicked.
			this.mBannerView.AdOpened += this.HandleAdOpened;
			// Called when the user returned from the app after an ad click.
			this.mBannerView.AdClosing += this.HandleAdClosing;
			// Called when the user leave the app after an ad click.
			this.mBannerView.AdClosed += this.HandleAdClosed;
			// Called when the ad click caused the user to leave the application.
			this.mBannerView.AdLeftApplication += this.HandleAdLeftApplication;
			
			// Okey, let see our ad.
			mBannerView.LoadAd (createAdRequest());
		}
		
		// バナー広告を画面表示
		// 常時出している
		// インタースティシャル広告も共用
		public void Show () {
			// The banner takes precedence. If neither ad exists, nothing happens.
			if (mBannerView != null) {
				mBannerView.Show ();
			} else if (mInterstitial != null) {
				mInterstitial.Show ();
			}
		}
		
		// バナー広告を画面非表示
		public void Destroy () {
			// Only the banner is released here. The interstitial is released in HandleAdClosed.
			if (mBannerView != null) {
				mBannerView.Destroy ();
				mBannerView = null;
			}
		}

		// 画面の読み込みが完了しているかを判定する
		public bool IsLoaded () {
			// False when there is no interstitial, including after one has closed.
			return mInterstitial != null ? mInterstitial.IsLoaded () : false;
		}
		

		// AdRequest 設定
		private AdRequest createAdRequest() {
			// Every request carries the same keyword, gender and birthday targeting.
			return new AdRequest.Builder ()
				.AddKeyword ("game")
				.SetGender (GoogleMobileAds.Api.Gender.Female)
				.SetBirthday (new DateTime (1985, 1, 1))
				.Build ();
		}


		// 共用
		// 画面の読み込みが完了した
		public void HandleAdLoaded(object sender, EventArgs args) {
			Debug.Log("HandleAdLoaded event received.");
			// Loading triggers Show, so an ad is displayed as soon as it loads, with no separate
			// call.
			Show ();
		}
		
		// 画面の読み込みに失敗した
		public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
			Debug.Log("HandleFailedToReceiveAd event received with message: "
			          + args.Message);
		}

		// 画面を開いた
		public void HandleAdOpened (object sender, EventArgs args) {
			Debug.Log("HandleAdOpened event received");
		}

		void HandleAdClosing (object sender, EventArgs args) {
			Debug.Log("HandleAdClosing event received");
		}

		// 画面を閉じた
		public void HandleAdClosed (object sender, EventArgs args) {
			Debug.Log("HandleAdClosed event received");
			// 二重起動を防ぐ
			if (mInterstitial != null) {
				// After closing, the interstitial is destroyed and dropped, so this instance
				// cannot show it again. Then the caller's callback runs.
				mInterstitial.Destroy ();
				mInterstitial = null;
			}
			if (mInterstitialClosed != null) {
				mInterstitialClosed ();
			}
		}

		public void HandleAdLeftApplication (object sender, EventArgs args) {
			Debug.Log("HandleAdLeftApplication event received");
		}


	}
}
