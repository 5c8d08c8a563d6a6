/*
 * Runs one play session's hint system and records the targets and fish that StageMake hands in.
 * setAtari fills atari_obj, rejects duplicates and makes small UI copies for the hint panel.
 * setFish and getFish track the fish still to be found. A countdown in normalProc raises hint_cnt.
 * hintDetailOpen spends a hint when hint_cnt has moved past before_hint_cnt, restarting the
 * countdown, and isHint compares the two counters. The panels are found by name under the 2D UI
 * root.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GameMainクラス
/// </summary>
public class GameMain : MonoBehaviour{

	/// <summary>
	/// Also receives this instance as controller.main in Start.
	/// </summary>
	private Controller controller;
	public Camera camera;
	public GameObject result_obj;

	// ヒント関連
	[HideInInspector] public GameObject[] atari_obj;
	[HideInInspector] public List<GameObject> fish_obj;
	/// <summary>
	/// Quarter-scale copies of targets 0 and 1, used as pictures on the hint panels.
	/// </summary>
	private GameObject[] hint_nyanko;
	public GameObject hint_obj;
	private bool is_hint_detail;
	private int hint_cnt;
	private int before_hint_cnt;
	private float hint_time;
	private int hint_num;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake(){
		// ヒント用配列
		atari_obj = new GameObject[5];
		fish_obj = new List<GameObject> ();

		hint_nyanko = new GameObject[2];
	}

	/// <summary>
	/// 追加の初期化
	/// </summary>
	void Start () {
		// コントローラー取得&初期化
		controller = Controller.getInstance ();

		// 音楽開始
		audio.Play ();

		// 自身をコントローラにセット
		controller.main = this;

		// ヒント初期化
		is_hint_detail = false;
		// Counter pair: a hint is available while hint_cnt differs from before_hint_cnt and
		// hint_num is above zero.
		hint_cnt = 2;
		before_hint_cnt = hint_cnt;
		// A tiny start time lets the first hint arrive almost at once.
		hint_time = 1f / 1000f;
		// どんぐり数
		if (controller.game_type == 0) {
			hint_num = 2;
		} else if (controller.game_type == 1) {
			hint_num = 2;
		}
	}
	
	/// <summary>
	/// 毎フレーム動作
	/// </summary>
	void Update () {
		// 常時処理
		alwaysProc ();

		// ロックされていなければ
		if (!controller.is_lock) {
			// 通常動作
			normalProc ();
		}

		// 背景色を変更
		Camera.main.backgroundColor = new Color (1, 0, 0);
	}

	/// <summary>
	/// 通常処理
	/// </summary>
	private void normalProc(){
		// ヒント表示時間
		if (hint_time > 0) {
			// When the countdown ends, hint_cnt rises by one, which makes isHint true. If the
			// waiting label hint3 is open, it is swapped for hint1.
			hint_time -= Time.deltaTime;
			if (hint_time <= 0) {
				hint_cnt += 1;
				hint_time = 0f;

				GameObject obj = GameObject.Find ("hint3");
				if (obj) {
					GameObject root = GameObject.Find ("UI Root (2D)/Camera/Center"		);
					string type = string.Empty;
					if (controller.game_type == 1) {
						type = "S";
					}
					GameObject hint_panel = root.transform.FindChild (type + "HintPanel").gameObject;
					hint_panel.transform.FindChild ("hint1").gameObject.SetActive (true);
					hint_panel.transform.FindChild ("hint3").gameObject.SetActive (false);
				}
			}
		}
		GameObject time = GameObject.Find ("hint3");
		if (time) {
			// Rounds up to whole seconds for display: 29.3 becomes (int)30.29 = 30, shown as
			// "00:30".
			int hint_time_add_1 = (int)(hint_time + 0.99f);
			time.GetComponentInChildren<UILabel> ().text = controller.delegateString (
				(hint_time_add_1 / 60).ToString("00") + ":" + (hint_time_add_1 % 60).ToString("00"),
				5
				);
		}
	}

	/// <summary>
	/// 常時処理
	/// </summary>
	private void alwaysProc(){
	}

	/// <summary>
	/// 衝突対象設定
	/// </summary>
	/// <returns>
	/// true:正常 false:既に設定済み
	/// </returns>
	/// <param name="obj">対象オブジェクト</param>
	/// <param name="type">タイプ</param>
	public bool setAtari(GameObject obj, int type){
		// 多重設定チェック
		foreach (GameObject o in atari_obj) {
			// A duplicate returns false without changing anything; StageMake's retry loops depend
			// on this.
			if (obj == o) {
				return false;
			}
		}
		
		int[] brightness_stage = {66, 68, 82, 84, 70};			// 親：１面の下から５匹目×５回
		int[] boss_stage = { 72, 86, 88, 74, 76, 90, 92, 78, 80, 94 };

		// ソートオーダーを１に設定
		tk2dSprite sprite = obj.GetComponent<tk2dSprite> ();
		// type 0 draws a random index into brightness_stage; stage 90 indexes it by type, so type
		// must stay in 0 to 4. Other types index boss_stage by stage_no - 1, so stage_no must be 1
		// to 10.
		sprite.SortingOrder = 1;

		obj.name = "Atari_" + type;

		if (controller.stage_no == 90) {
			obj.GetComponent<Atari> ().setSprite (brightness_stage [type]);
		} else if (type==0){
			obj.GetComponent<Atari> ().setSprite (brightness_stage [Random.Range(0, brightness_stage.Length)]);
		} else {
			obj.GetComponent<Atari> ().setSprite (boss_stage [controller.stage_no - 1]);
		}

		atari_obj [type] = obj;

		if (type == 0 || type == 1) {
			// The copy is taken after renaming, so it needs renaming again. Its Atari, collider
			// and LoopArea are removed so that it is display only.
			hint_nyanko [type] = Instantiate (obj
				, Vector3.zero
				, Quaternion.identity) as GameObject;
			hint_nyanko [type].layer = LayerMask.NameToLayer ("UI");
			hint_nyanko [type].name = "hintNyanko";
			hint_nyanko [type].transform.localScale = new Vector3(0.25f, 0.25f, 1.0f);
			hint_nyanko [type].GetComponent<tk2dSprite> ().SortingOrder = 10;

			// イベントを消しとく
			Destroy (hint_nyanko [type].GetComponent<Atari> ());
			Destroy (hint_nyanko [type].GetComponent<BoxCollider2D> ());
			if (hint_nyanko [type].GetComponent<LoopArea> ()) {
				Destroy (hint_nyanko [type].GetComponent<LoopArea> ());
			}

			// 非表示にしとこ
			hint_nyanko [type].SetActive (false);
		}

		return true;
	}

	/// <summary>
	/// 魚を設定する
	/// </summary>
	/// <param name="obj">オブジェクト</param>
	public void setFish(GameObject obj){

		// リストに加える
		fish_obj.Add (obj);

		// 名前変更
		obj.name = "Fish";
	}

	public int getFish(GameObject obj){
		// Renaming marks the fish as found, so a second call for the same fish does not count it
		// again. Example: three fish, one found, returns 2.
		if (obj.name == "Fish") {
			fish_obj.Remove (obj);
			// 名前変更
			obj.name = "Find Fish";
		}
		return fish_obj.Count;
	}
	
	/*
	 * 猫共通の処理
	 */
	/// <summary>
	/// ヒントを開く
	/// </summary>
	public void hintOpen(){

		is_hint_detail = false;

		GameObject root = GameObject.Find ("UI Root (2D)/Camera/Center"	);
		string type = string.Empty;
		if (controller.game_type == 1) {
			type = "S";
		} else {
			// Shows both hint pictures, and copies the targets' current rotations once
			// before_hint_cnt exceeds 1.
			if (before_hint_cnt > 0) {
				hint_nyanko [0].SetActive (true);
				hint_nyanko [0].transform.localPosition = new Vector3 (-0.2f, 0.53f, 0);

				hint_nyanko [1].SetActive (true);
				hint_nyanko [1].transform.localPosition = new Vector3 (0.2f, 0.53f, 0);

				if (before_hint_cnt > 1) {
					hint_nyanko [0].transform.rotation = atari_obj [0].transform.rotation;
					hint_nyanko [1].transform.rotation = atari_obj [1].transform.rotation;
				}
			}
		}

		GameObject hint_panel = root.transform.FindChild (type + "HintPanel").gameObject;
		hint_panel.SetActive (true);
		// With a hint ready, hint1 and the remaining count are shown. Otherwise: hint4 if none are
		// left, hint2 while the first countdown is still running, else hint3, the timer label that
		// normalProc updates.
		if (isHint ()) {
			if (hint_num == 0) {
				hint_panel.transform.FindChild ("hint4").gameObject.SetActive (true);
				hint_panel.transform.FindChild ("hint").gameObject.SetActive (false);
			} else {
				hint_panel.transform.FindChild ("hint1").gameObject.SetActive (true);
				hint_panel.transform.FindChild ("hint").gameObject.SetActive (true);
				hint_panel.transform.FindChild ("hint").GetComponentInChildren<UILabel> ().text = controller.delegateString (hint_num.ToString (), 1);
			}
		} else {
			if (hint_num == 0) {
				hint_panel.transform.FindChild ("hint4").gameObject.SetActive (true);
				hint_panel.transform.FindChild ("hint").gameObject.SetActive (false);
			} else if (hint_cnt == 2) {
				hint_panel.transform.FindChild ("hint2").gameObject.SetActive (true);
				hint_panel.transform.FindChild ("hint").gameObject.SetActive (false);
			} else {
				hint_panel.transform.FindChild ("hint3").gameObject.SetActive (true);
				hint_panel.transform.FindChild ("hint").gameObject.SetActive (true);
				hint_panel.transform.FindChild ("hint").GetComponentInChildren<UILabel> ().text = controller.delegateString (hint_num.ToString (), 1);
			}
		}
	}

	/// <summary>
	/// 詳細ヒント表示
	/// </summary>
	public void hintDetailOpen(){

		// すでに他が見えてたら閉じる
		hintClose ();
		
		is_hint_detail = true;

		GameObject root = GameObject.Find ("UI Root (2D)/Camera/Center");
		GameObject hint_panel;

		// ヒント時間を元に戻す
		if (hint_cnt != before_hint_cnt) {
			if (hint_cnt >= 4) {
				hint_cnt = 3;
				hint_time = 1f / 100f;
			} else {
				hint_time = 30f;
			}
			hint_num -= 1;
			before_hint_cnt = hint_cnt;
		}

		bool isActive = false;
		if (controller.game_type == 0 || controller.game_type == 2) {

			// The panel name follows before_hint_cnt, giving Hint2DetailPanel or Hint3DetailPanel.
			hint_panel = root.transform.FindChild ("Hint" + before_hint_cnt + "DetailPanel").gameObject;
			hint_panel.SetActive (true);

			if (before_hint_cnt == 3) {
				if (controller.game_type == 0) {
					// Game type 0 picks between two hint texts by whether target 1's collider is
					// still enabled.
					if (atari_obj [1].collider2D.enabled) {
						hint_panel.transform.FindChild ("Sprite - hint_txt").gameObject.SetActive(false);
						hint_panel.transform.FindChild ("Sprite - hint_txt2").gameObject.SetActive(true);
					} else {
						hint_panel.transform.FindChild ("Sprite - hint_txt2").gameObject.SetActive(false);
						hint_panel.transform.FindChild ("Sprite - hint_txt").gameObject.SetActive(true);
					}
				}
				isActive = true;
			} else {
				hint_nyanko [0].SetActive (true);
				hint_nyanko[0].transform.localPosition = new Vector3 (0f, 0.05f, 0f);
				if (before_hint_cnt == 2) {
					hint_nyanko [0].transform.rotation = atari_obj [0].transform.rotation;
				}
			}

		} else if(controller.game_type == 1) {
			hint_panel = root.transform.FindChild ("SHint3DetailPanel").gameObject;
			hint_panel.SetActive (true);

			isActive = true;
		}

		if (isActive) {
			hint_obj.SetActive (true);

			Vector3 target = Vector3.zero;
			
			// Winnerを向く
			if(controller.game_type == 0 || controller.game_type == 2){
				// Scanning stops at the first empty slot; the last target with an enabled collider
				// becomes the arrow's target.
				foreach(var atari in atari_obj){
					if(atari == null){
						break;
					}
					if(atari.collider2D.enabled){
						target = atari.transform.position;
					}
				}
			} else if(controller.game_type == 1){
				target = fish_obj[0].transform.position;
			}
			
			float x = target.x - camera.transform.position.x;
			// The reference point lies 0.4 × orthographicSize below the camera centre.
			float y = target.y - (camera.transform.position.y - camera.orthographicSize * 4 / 10);
			float angle = Mathf.Atan2 (y, x);
			// Converts to degrees with 0 pointing up, then snaps to 30° sectors offset by 15. A
			// target straight above: 90 - 90 + 360 = 360, then 360 + 15 = 375. To the right: 270 +
			// 15 = 285.
			int angle_to_lot = (int)(angle * (180 / Mathf.PI)) - 90 + 360;
			hint_obj.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, angle_to_lot / 30 * 30 + 15));
		}
	}

	/// <summary>
	/// ヒントを閉じる
	/// </summary>
	public void hintClose(){
		GameObject root = GameObject.Find ("UI Root (2D)/Camera/Center"	);

		if (!is_hint_detail) {
			string type = string.Empty;
			if (controller.game_type == 1) {
				type = "S";
			}

			GameObject hint_panel = root.transform.FindChild (type + "HintPanel").gameObject;
			hint_panel.transform.FindChild ("hint1").gameObject.SetActive (false);
			hint_panel.transform.FindChild ("hint2").gameObject.SetActive (false);
			hint_panel.transform.FindChild ("hint3").gameObject.SetActive (false);
			hint_panel.transform.FindChild ("hint4").gameObject.SetActive (false);
			hint_panel.SetActive (false);
		} else {
			if (controller.game_type == 0 || controller.game_type == 2) {
				root.transform.FindChild ("Hint" + before_hint_cnt + "DetailPanel").gameObject.SetActive (false);
			} else if(controller.game_type == 1) {
				root.transform.FindChild ("SHint3DetailPanel").gameObject.SetActive (false);
			}
			hint_obj.SetActive (false);
		}

		// The hint pictures exist only for game types 0 and 2, so only those hide them.
		if (controller.game_type == 0 || controller.game_type == 2) {
			hint_nyanko [0].SetActive (false);
			hint_nyanko [1].SetActive (false);
		}
	}

	public bool isHint(){
		return hint_cnt != before_hint_cnt && hint_num > 0;
	}

	public void addHint(int num){
		hint_num += num;
	}
}
