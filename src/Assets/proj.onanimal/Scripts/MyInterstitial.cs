/*
 * Keeps one shared entry point for interstitial ads tied to screen events. Show creates a fresh
 * MyAdMob, which loads the ad and displays it once loaded. The stage-select hook also tells the
 * Controller to wait for the ad to finish.
 */
using UnityEngine;

namespace Belvonix.Ad
{
	public class MyInterstitial
	{
		private MyAdMob mInterstitialAd;

		// --
		// シングルトン
		private static MyInterstitial sInstance = null;
		public static MyInterstitial GetInstance () {
			if (sInstance == null) {
				sInstance = new MyInterstitial();
			}
			return sInstance;
		}

		// --
		// プリロード
		void Preload () {
		}

		// --
		// 実際のインタースティシャル広告表示
		public void Show () {
			// Each call replaces the previous MyAdMob, with no close callback.
			mInterstitialAd = new MyAdMob ("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", null);
		}

		// --
		// MyInterstitial.Showと異なり、
		// プリロード意外はこれらを基本的に使わないで、強制的に表示する
		// --(起動時)
		public void OnTitleInit () {
			// 最初はプリロードする
			Preload ();
		}

		// --(ステージセレクト画面に遷移)
		public void OnStageSelectInit () {
			// ステージセレクトでは表示する
			Show ();
			// 表示が終わるまでの制御をコントローラに通知
			Controller.getInstance().isWaitedFlag = true;
		}

		// --(リザルト画面に遷移)
		public void OnResultInit () {
			// 次の広告はプリロードする
			Preload ();
		}

		// --(アプリを閉じた時)
		public void OnAppPause () {
			OnTitleInit();
		}

		// --(アプリ再開時)
		public void OnAppResume () {
			// 表示
			Show ();
		}


		public bool IsLoaded () {
			return mInterstitialAd != null ? mInterstitialAd.IsLoaded () : false;
		}

		public bool IsExist () {
			// Becomes true after the first Show; nothing in this class sets it back to null.
			return mInterstitialAd != null ? true : false;
		}

	}
}
