/*
 * Gives a fish object a 1.6-unit box collider, enabling an existing one or adding one, and, when a
 * Controller instance exists, flips between its sprite id and the next every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class Fish : MonoBehaviour {
	private tk2dSprite sprite;
	private int sprite_id;
	private int anime_cnt;
	private float wait_time;

	void Awake(){
		this.sprite = gameObject.GetComponent<tk2dSprite>();
		// Frames id and id+1 alternate, and the id is not rounded to even.
		sprite_id = sprite.spriteId;
		anime_cnt = 0;
		// コリジョンの有無で挙動を分ける
		if(gameObject.GetComponent<BoxCollider2D>()){
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
		}
		else{
			gameObject.AddComponent<BoxCollider2D>();
		}
		((BoxCollider2D)collider2D).size = new Vector2(1.6f, 1.6f);
	}
	
	// Use this for initialization
	void Start () {
		if(Controller.getInstance()!=null){
			StartCoroutine("Animation");
		}
	}

	private IEnumerator Animation()
	{
		this.wait_time = 0.1f;
		
		while(true){
			this.anime_cnt = (this.anime_cnt + 1)%2;
			this.sprite.SetSprite(this.sprite_id + this.anime_cnt);
			yield return new WaitForSeconds(wait_time);
		}
		
	}
}
