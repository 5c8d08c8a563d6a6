/*
 * Wraps the native ad plugin behind a common Show/Hide interface. The base class stores the
 * publisher, media and spot ids, and the subclasses register them with the plugin. The fullscreen
 * class shows the spot directly. The inline classes create the ad view on the first show and,
 * after that, only toggle its visibility.
 */
using UnityEngine;

namespace Belvonix.Ad
{
	public abstract class IMobile
	{
		protected string mPublisherId;
		protected string mMediaId;
		protected string mSpotId;
		public enum AdType
		{
			/// <summary>
			/// NVAL and ICON share the value 0, and SetAdIds resets adType to NVAL. The value is
			/// cast to the plugin's AdType by number, so the numbers must match the plugin's.
			/// </summary>
			NVAL = 0,
			ICON = 0,
			BANNER = 1,
			RECTANGLE = 5
		}
		
		public AdType adType { protected get; set; }
		public abstract void Show();
		public abstract void Show(int x, int y);
		public abstract void Hide();
		
		protected void SetAdIds(string pid, string mid, string sid) {
			mPublisherId = pid;
			mMediaId = mid;
			mSpotId = sid;
			adType = AdType.NVAL;
		}
	}

	// フルスクリーン
	public class IMobileFullscreen : IMobile
	{
		private IMobileFullscreen () {}
		public IMobileFullscreen (string pid, string mid, string sid)
		{
			SetAdIds (pid, mid, sid);

			// Registers, starts and attaches the observer at construction, so Controller's
			// GameObject must exist when this is created; Show only displays the spot.
			IMobileSdkAdsUnityPlugin.registerFullScreen (
				mPublisherId,
				mMediaId,
				mSpotId
			);
			IMobileSdkAdsUnityPlugin.start (mSpotId);

			IMobileSdkAdsUnityPlugin.addObserver (Controller.getInstance ().gameObject.name);
		}

		public override void Show() {
			IMobileSdkAdsUnityPlugin.show (mSpotId);
		}

		/// <summary>
		/// Coordinates are ignored; fullscreen ads have no position.
		/// </summary>
		public override void Show(int x, int y) {
			IMobileSdkAdsUnityPlugin.show (mSpotId);
		}

		public override void Hide() {}
	}

	public class IMobileIconTop : IMobileInline {
		public IMobileIconTop (string pid, string mid, string sid) : base (pid, mid, sid) {
		}
		
		public override void Show(int x, int y) {
			// The first call builds the five-icon view at x, y. Later calls only make that view
			// visible again, so new coordinates are ignored.
			if (mAdViewId == 0) {
				IMobileSdkAdsUnityPlugin.IconParams iconParams = new IMobileSdkAdsUnityPlugin.IconParams ();
				iconParams.iconNumber = 5;
				iconParams.iconSize = 57;
				iconParams.iconTitleEnable = true;
				iconParams.iconTitleFontColor = "#000000";
				iconParams.iconTitleFontSize = 10;
				iconParams.iconTitleOffset = 4;
				iconParams.iconTitleShadowColor = "#EEEEEE";
				iconParams.iconTitleShadowDx = 1;
				iconParams.iconTitleShadowDy = 1;
				iconParams.iconTitleShadowEnable = true;
				iconParams.iconViewLayoutWidth = 360;
				mAdViewId = IMobileSdkAdsUnityPlugin.show (
					mSpotId,
					(IMobileSdkAdsUnityPlugin.AdType)adType,
					x,
					y,
					iconParams
				);
			} else {
				IMobileSdkAdsUnityPlugin.setVisibility (mAdViewId, true);
			}
		}
	}

	// インライン広告の表示/非表示制約
	public class IMobileInline : IMobile
	{
		/// <summary>
		/// Zero means no view has been created yet; the plugin's returned id is treated as nonzero.
		/// </summary>
		protected int mAdViewId;
		private IMobileInline () {}
		public IMobileInline (string pid, string mid, string sid)
		{
			mAdViewId = 0;
			SetAdIds (pid, mid, sid);
			IMobileSdkAdsUnityPlugin.registerInline (
				mPublisherId,
				mMediaId,
				mSpotId
			);
		}

		public override void Show() {
			Show (0, 0);
		}
		
		/// <summary>
		/// Whichever of Show, showTop or showBottom runs first decides the placement and size. The
		/// others later only re-show that same view.
		/// </summary>
		public override void Show(int x, int y) {
			if (mAdViewId == 0) {
				IMobileSdkAdsUnityPlugin.start (mSpotId);

				mAdViewId = IMobileSdkAdsUnityPlugin.show (
					mSpotId,
					(IMobileSdkAdsUnityPlugin.AdType)adType,								//その画面で出すサイズ
					IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,	//上下左右中央:中央
					IMobileSdkAdsUnityPlugin.AdValignPosition.TOP			//上下左右中央の上:上
				);
			} else {
				IMobileSdkAdsUnityPlugin.setVisibility (mAdViewId, true);
			}
		}

		public void showBottom() {
			if (mAdViewId == 0) {
				IMobileSdkAdsUnityPlugin.start (mSpotId);
				
				mAdViewId = IMobileSdkAdsUnityPlugin.show (
					mSpotId,
					IMobileSdkAdsUnityPlugin.AdType.BANNER,								//その画面で出すサイズ:320x50はBANNER
					IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,	//上下左右中央:中央
					IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM,	//上下左右中央の上:ボトム
					true
				);
			} else {
				IMobileSdkAdsUnityPlugin.setVisibility (mAdViewId, true);
			}
		}
		
		public void showTop() {
			if (mAdViewId == 0) {
				IMobileSdkAdsUnityPlugin.start (mSpotId);
				
				mAdViewId = IMobileSdkAdsUnityPlugin.show (
					mSpotId,
					IMobileSdkAdsUnityPlugin.AdType.BANNER,								//その画面で出すサイズ:320x50はBANNER
					IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,	//上下左右中央:中央
					IMobileSdkAdsUnityPlugin.AdValignPosition.TOP,	//上下左右中央の上:上
					true
				);
			} else {
				IMobileSdkAdsUnityPlugin.setVisibility (mAdViewId, true);
			}
		}

		/// <summary>
		/// Does nothing before the first show, since no view exists yet.
		/// </summary>
		public override void Hide() {
			if (mAdViewId != 0) {
				IMobileSdkAdsUnityPlugin.setVisibility (mAdViewId, false);
			}
		}
	}
}
