using UnityEngine;

namespace MayaToolKit {
	public class MayaCamera : MonoBehaviour {
		// フィールドの大きさ(LoopAreaのloop_sizeと同じ)
		private const float FIELD_SIZE = 75.0f;

		// 位置をフィールドの端からmargin以上内側に収める
		public Vector3 checkArea (Vector3 pos, float margin) {
			float limit = FIELD_SIZE / 2.0f - margin;
			pos.x = Mathf.Clamp(pos.x, -limit, limit);
			pos.y = Mathf.Clamp(pos.y, -limit, limit);
			return pos;
		}
	}
}
