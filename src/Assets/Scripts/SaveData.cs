/*
 * Holds progress, ranking and settings, and copies each value to or from PlayerPrefs under its own
 * key, with array entries keyed by name plus index, such as stage_score3. Awake must run before
 * Load: Load passes the current field values as defaults, so keys never saved keep Awake's
 * no-score marker and the initial arrays.
 */
using UnityEngine;

public class SaveData : MonoBehaviour {
	public enum LANGUAGE { JAPANESE, ENGLISH }
	public const int MAX_RANKING = 7;
	private const int STAGE_NUM = 10;
	private const float NO_SCORE = 6000.0f;	// 99:59より長い

	public LANGUAGE system_language = LANGUAGE.JAPANESE;
	public int[] stage_clear_flg = new int[STAGE_NUM];	// 1:ねこまた 10:へんねこ 100:おさかな
	/// <summary>
	/// Only the first stage starts unlocked.
	/// </summary>
	public int[] stage_lock_flg = { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1 };	// 0:解除
	public float[] stage_score = new float[STAGE_NUM];
	public float[] fish_score = new float[STAGE_NUM];
	public string[] ranking_name = { "ねこまた@", "きゃっとり@", "にゃんこう@", "しろにゃん@", "たいがー@", "ぽち@", "にゃにゃにゃ@" };
	public float[] ranking_score = { 60, 120, 180, 240, 300, 360, 420 };
	public int ranking_first;
	public float volume_bgm = 1.0f;
	public int play_cnt;
	public int koukoku_cnt;

	/// <summary>
	/// Field initializers cannot fill these arrays with a non-zero value, so both score arrays are
	/// set to NO_SCORE here; without this an unplayed stage would read as a score of 0.
	/// </summary>
	void Awake () {
		for (int i = 0; i < STAGE_NUM; i++) {
			stage_score[i] = NO_SCORE;
			fish_score[i] = NO_SCORE;
		}
	}

	public void Load () {
		system_language = (LANGUAGE)PlayerPrefs.GetInt("system_language", (int)system_language);
		for (int i = 0; i < STAGE_NUM; i++) {
			stage_clear_flg[i] = PlayerPrefs.GetInt("stage_clear_flg" + i, stage_clear_flg[i]);
			stage_lock_flg[i] = PlayerPrefs.GetInt("stage_lock_flg" + i, stage_lock_flg[i]);
			stage_score[i] = PlayerPrefs.GetFloat("stage_score" + i, stage_score[i]);
			fish_score[i] = PlayerPrefs.GetFloat("fish_score" + i, fish_score[i]);
		}
		// MAX_RANKING must not exceed the length of ranking_name or ranking_score, which both
		// start with 7 entries.
		for (int i = 0; i < MAX_RANKING; i++) {
			ranking_name[i] = PlayerPrefs.GetString("ranking_name" + i, ranking_name[i]);
			ranking_score[i] = PlayerPrefs.GetFloat("ranking_score" + i, ranking_score[i]);
		}
		ranking_first = PlayerPrefs.GetInt("ranking_first", ranking_first);
		volume_bgm = PlayerPrefs.GetFloat("volume_bgm", volume_bgm);
		play_cnt = PlayerPrefs.GetInt("play_cnt", play_cnt);
		koukoku_cnt = PlayerPrefs.GetInt("koukoku_cnt", koukoku_cnt);
	}

	public void Save () {
		PlayerPrefs.SetInt("system_language", (int)system_language);
		for (int i = 0; i < STAGE_NUM; i++) {
			PlayerPrefs.SetInt("stage_clear_flg" + i, stage_clear_flg[i]);
			PlayerPrefs.SetInt("stage_lock_flg" + i, stage_lock_flg[i]);
			PlayerPrefs.SetFloat("stage_score" + i, stage_score[i]);
			PlayerPrefs.SetFloat("fish_score" + i, fish_score[i]);
		}
		for (int i = 0; i < MAX_RANKING; i++) {
			PlayerPrefs.SetString("ranking_name" + i, ranking_name[i]);
			PlayerPrefs.SetFloat("ranking_score" + i, ranking_score[i]);
		}
		PlayerPrefs.SetInt("ranking_first", ranking_first);
		PlayerPrefs.SetFloat("volume_bgm", volume_bgm);
		PlayerPrefs.SetInt("play_cnt", play_cnt);
		PlayerPrefs.SetInt("koukoku_cnt", koukoku_cnt);
		// PlayerPrefs.Save writes the values to storage now, so they survive if the app is killed
		// rather than quit.
		PlayerPrefs.Save();
	}

	// バックグラウンドに入る時の保存
	public void saveBackground () {
		Save();
	}
}
