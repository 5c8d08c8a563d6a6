/*
 * Pans the orthographic camera while the pointer is held during an unlocked game, so the ground
 * follows the finger, and keeps it inside the field except on stage 10.
 */
using UnityEngine;

namespace MayaToolKit {
	public class MayaCamera : MonoBehaviour {
		// フィールドの大きさ(LoopAreaのloop_sizeと同じ)
		private const float FIELD_SIZE = 75.0f;
		// 指の前の位置(スクリーン座標)
		private Vector3 drag_pos;

		// ゲーム中、指でなぞった分だけカメラを動かす(地面が指についてくる)
		void Update () {
			Controller controller = Controller.getInstance();
			if (controller.game_flg != Controller.GAME_FLG.GAME || controller.is_lock) {
				return;
			}
			if (Input.GetButtonDown("Fire1")) {
				drag_pos = Input.mousePosition;
			} else if (Input.GetButton("Fire1")) {
				// World units per screen pixel: orthographicSize is half the view height, so a
				// size of 5 on a 1000-pixel-high screen gives 0.01 units per pixel.
				float unit = 2.0f * GetComponent<Camera>().orthographicSize / Screen.height;
				Vector3 pos = transform.position - (Input.mousePosition - drag_pos) * unit;
				drag_pos = Input.mousePosition;
				// カンスト面はループしかない
				if (controller.stage_no != 10) {
					pos = checkArea(pos, 10.0f);
				}
				transform.position = pos;
			}
		}

		// 位置をフィールドの端からmargin以上内側に収める
		public Vector3 checkArea (Vector3 pos, float margin) {
			float limit = FIELD_SIZE / 2.0f - margin;
			pos.x = Mathf.Clamp(pos.x, -limit, limit);
			pos.y = Mathf.Clamp(pos.y, -limit, limit);
			return pos;
		}
	}
}
