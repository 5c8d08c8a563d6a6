/*
 * Wraps an object around the main camera: when it lies more than half of a 75-unit span away on an
 * axis, it jumps a full 75 units toward the other side.
 */
using UnityEngine;

public class LoopArea : MonoBehaviour {
	private Vector3 loop_size;
	private Vector3 box_pos;
	private Transform camera;
	void Start () {
		loop_size = new Vector2(75.0f, 75.0f);
		loop_size = loop_size/2.0f;
		box_pos = transform.position;
		if(GameObject.Find("Main Camera") != null){
			camera = GameObject.Find("Main Camera").transform;
		}else{
			camera = null;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(camera == null){
			return;
		}
		Vector3 diff = this.box_pos - camera.position;
		if(diff.x < -loop_size.x){
			// For example, with the camera at x 40 and the box at 0, diff is -40, which is below
			// -37.5, so the box moves to 75 and ends up 35 ahead.
			box_pos.x += loop_size.x*2;
			this.transform.localPosition = box_pos;
		}
		else if(diff.x > loop_size.x){
			box_pos.x -= loop_size.x*2;
			this.transform.localPosition = box_pos;
		}
		
		if(diff.y < -loop_size.y){
			box_pos.y += loop_size.y*2;
			this.transform.localPosition = box_pos;
		}
		else if(diff.y > loop_size.y){
			box_pos.y -= loop_size.y*2;
			this.transform.localPosition = box_pos;
		}

	}
}
