/*
 * Builds a stage's playfield from prefabs and then keeps it animated. Awake takes the area size
 * from the object's scale. Start launches StageMake, which loads two layers of grid-cell prefabs
 * and places the targets or fish through the Controller singleton's GameMain. StageMake then loops
 * forever, flipping between the two layers. Stage number and game type come from the Controller,
 * so they must be set before this object starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Area : MonoBehaviour {
	/// <summary>
	/// Grid divisions per axis; each cell may load one prefab per layer, so 10 by 10 means up to
	/// 100 per layer.
	/// </summary>
	public Vector2 partition = new Vector2 (10f, 10f);
	public Vector2 adjust_value = new Vector2 (100f, 200f);
	public Camera camera;

	private Vector2 area_size;
	private Vector2 box_size;
	private Vector2 view_positive;
	private Vector2 view_negative;

	private List <GameObject> area_box_list = new List<GameObject> ();

#region Public Method
	void Awake () {
		// コライダーからエリアのサイズを求める
		area_size = transform.localScale;
		transform.localScale = Vector3.one;
		Destroy (collider);

		// ボックスサイズ
		box_size = new Vector2 (area_size.x / partition.x, area_size.y / partition.y);
		// ボックスサイズから生成位置を求める
		Vector3 temp = transform.position;
		temp.x += (area_size.x / 2 - box_size.x / 2);
		temp.y += (area_size.y / 2 - box_size.y / 2);

		// 未登録ならカメラを取得する
		if (camera == null) {
			camera = Camera.main;
		}

		// カメラの視野
		float view_ortho = 10f / partition.x;
		view_positive.x = 1 + view_ortho;
		view_negative.x = -view_ortho;

		view_ortho = 6f / partition.y;
		view_positive.y = 1 + view_ortho;
		view_negative.y = -view_ortho;
	}

	// Use this for initialization
	void Start () {
		// Started by name, so StopCoroutine("StageMake") can end the layer flipping loop below.
		StartCoroutine ("StageMake");		// エリア全てを構成するオブジェクトを生成
	}
#endregion

#region Private Method
	private IEnumerator StageMake() {
		Transform[] parent = new Transform[2];
		int game_type = Controller.getInstance ().game_type;
		// Two-digit stage folder: stage 3 becomes "03", so a cell path reads
		// Prefabs/stage/03/0/AreaBox_x2_y5.
		string stage_no = Controller.getInstance ().stage_no.ToString ("00");
		parent [0] = GameObject.Find ("Area/1").transform;
		for (int y = 0; y < partition.y; y++) {
			for (int x = 0; x < partition.x; x++) {
				GameObject obj = Resources.Load<GameObject> (
					"Prefabs/stage/" + stage_no
					+ "/0"
					+ "/AreaBox_x" + x + "_y" + y
					);
				// Cells with no prefab at that path are skipped, so the grid may be sparse.
				if (obj) {
					GameObject instance = Instantiate (obj) as GameObject;
					instance.transform.parent = parent [0];
					// カンスト面はループしかない
					if (stage_no == "10") {
						// Stage "10" gives every spawned object a LoopArea component.
						instance.AddComponent<LoopArea> ();
					}
					// 実装用のためリストに格納しておく
					area_box_list.Add (instance);
				}
			}
		}

		// The second layer uses subfolder "1" and parents under Area/2; it is the other half of
		// the flip loop at the end.
		parent [1] = GameObject.Find ("Area/2").transform;
		for (int y = 0; y < partition.y; y++) {
			for (int x = 0; x < partition.x; x++) {
				GameObject obj = Resources.Load<GameObject> (
					"Prefabs/stage/" + stage_no
					+ "/1"
					+ "/AreaBox_x" + x + "_y" + y
					);
				if (obj) {
					GameObject instance = Instantiate (obj) as GameObject;
					instance.transform.parent = parent [1];
					// カンスト面はループしかない
					if (stage_no == "10") {
						instance.AddComponent<LoopArea> ();
					}
					// 実装用のためリストに格納しておく
					area_box_list.Add (instance);
				}
			}
		}

		// The coroutine runs up to its first yield inside Start, so Controller.main must already
		// hold the GameMain here.
		GameMain main = Controller.getInstance ().main;
		// アタリを決定
		if (game_type == 0 || game_type == 2) {
			int cnt = 0;
			System.Object[] load_list
				= Resources.LoadAll ("Prefabs/stage/" + stage_no + "/Atari", typeof(GameObject));
			GameObject[] atari_list = new GameObject[load_list.Length];
			foreach (GameObject load in load_list) {
				atari_list [cnt] = Instantiate (load) as GameObject;
				// カンスト面はループしかない
				if (stage_no == "10") {
					atari_list [cnt].AddComponent<LoopArea> ();
				}
				cnt++;
			}

			// Picks slot 0 from the loaded targets; cnt is the number loaded, so at least one
			// Atari prefab is required for the modulo.
			int rand = UnityEngine.Random.Range(0, 10000) % cnt;
			main.setAtari (atari_list [rand], 0);

			// 面ランダムの場合おいしい想い出3はなしで
			do {
				// setAtari returns false for an object already in a slot, so this retries until
				// slot 1 gets a different target, which needs at least two prefabs.
				rand = UnityEngine.Random.Range (0, 10000) % cnt;
			} while (!main.setAtari (atari_list [rand], 1));

			// おいしい想い出シリーズは存在している
			if (game_type == 2) {
				// Game type 2 also fills slots 2 to 4 with distinct targets, so it needs at least
				// five Atari prefabs.
				for (int j = 2; j < 5; j++) {
					do {
						rand = UnityEngine.Random.Range (0, 10000) % cnt;
					} while(!main.setAtari (atari_list [rand], j));
				}
			}
		} else if (game_type == 1) {
			int cnt = 0;
			GameObject[] load_list
				= Resources.LoadAll<GameObject> ("Prefabs/stage/" + stage_no + "/Fish");
			GameObject[] fish_list = new GameObject[load_list.Length];
			// Every fish is instantiated and registered with GameMain; stage "10" additionally
			// adds LoopArea.
			foreach (GameObject fish in load_list) {
				if (stage_no == "10") {
					fish_list [cnt] = Instantiate (fish) as GameObject;
					fish_list [cnt].AddComponent<LoopArea> ();
					main.setFish (fish_list [cnt]);
					cnt++;
				} else {
					main.setFish (Instantiate (fish) as GameObject);
				}
			}

			// ねこについては判定がないので、設定を行わない
			System.Object[] neko_list
				= Resources.LoadAll ("Prefabs/stage/" + stage_no + "/Atari", typeof(GameObject));
			// In game type 1 the Atari prefabs are spawned only as scenery and never passed to
			// setAtari.
			foreach (GameObject neko in neko_list) {
				GameObject instance = Instantiate (neko) as GameObject;
				if (stage_no == "10") {
					instance.AddComponent<LoopArea> ();
				}
			}

		}
		// エリアの更新・制御
		int count = 0;
		float wait_time = 0.1f;
		// Alternates the layers every 0.1 s: count 0 shows layer 0 and hides layer 1, next pass
		// shows layer 1 and hides layer 0.
		while (true) {
			parent [count].gameObject.SetActive (true);
			count = (count + 1) % 2;
			parent [count].gameObject.SetActive (false);
			yield return new WaitForSeconds (wait_time);
		}
	}
#endregion
}
