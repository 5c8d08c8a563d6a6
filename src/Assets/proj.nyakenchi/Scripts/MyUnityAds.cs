/*
 * Shows a Unity Ads video from a coroutine. It first retries initialization, up to six one-second
 * attempts, then polls readiness each frame for up to five seconds. If the ad never becomes ready,
 * nothing is shown and the callback is not called.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Advertisements;

/// <summary>
/// マイ_ユニティ_広告
/// </summary>
public class MyUnityAds : MonoBehaviour
{
	private const float			WAIT_TIME			= 5;

	private const int			INITIALIZE_FAILED_LIMIT		= 5;

	private const string		APP_ID				= "YOUR_UNITY_ADS_GAME_ID";

	/// <summary>
	/// テスト広告を表示するかどうか
	/// </summary>
	private bool				isTest				= false;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>
	/// 成功
	/// </returns>
	/// <param name="_isTest">
	/// テストかどうか
	/// </param>
	public bool Initialize(bool _isTest) {

		isTest = _isTest;

		Advertisement.Initialize(APP_ID, isTest);

		return Advertisement.isInitialized;
	}

	/// <summary>
	/// 広告を表示
	/// </summary>
	/// <param name="_resultCallback">
	/// 広告を見た後の処理
	/// </param>
	public IEnumerator ShowAd(Action<ShowResult> _resultCallback) {
		float waitTime;

		ShowOptions opt = new ShowOptions();
		opt.resultCallback = _resultCallback;

		// i runs from 0 to INITIALIZE_FAILED_LIMIT inclusive, waiting 5 / 5 = 1 s after each
		// attempt.
		for (int i = 0; i <= INITIALIZE_FAILED_LIMIT && !Advertisement.isInitialized; i++) {
			Initialize (isTest);
			yield return new WaitForSeconds (WAIT_TIME / INITIALIZE_FAILED_LIMIT);
		}
		if (Advertisement.isInitialized) {
			// Counts down by frame time, so the wait is about WAIT_TIME seconds, not a fixed
			// number of frames.
			for (waitTime = WAIT_TIME; waitTime >= 0; waitTime -= Time.deltaTime) {
				if (Advertisement.IsReady()) {
					Advertisement.Show (null, opt);
					break;
				}
				yield return null;
			}
		}
	}
}
