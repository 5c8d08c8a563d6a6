/*
 * Shows the second frame of a two-frame pair at start, then repeatedly waits a random 0.5 to 20
 * seconds and flickers through 24 frame changes 0.1 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class RundomAnime : MonoBehaviour {
	private tk2dSprite sprite;
	private int sprite_id;
	private int anime_cnt;
	private float wait_time;
	void Awake(){
		this.sprite = gameObject.GetComponent<tk2dSprite>();
		sprite_id = sprite.spriteId;
		anime_cnt = 0;
	}
	void Start () {
		this.anime_cnt = (this.anime_cnt + 1)%2;
		this.sprite.SetSprite(this.sprite_id + this.anime_cnt);
		StartCoroutine("Animation");
	}
	
	private IEnumerator Animation()
	{
		while(true){
			yield return new
				WaitForSeconds(Random.Range(0.5f, 20.0f));
			this.wait_time = 0.1f;
			
			// 24 toggles is an even count, so each burst ends on the frame it started with.
			for(int i = 0;i < 24; i++){
				this.anime_cnt = (this.anime_cnt + 1)%2;
				this.sprite.SetSprite(this.sprite_id + this.anime_cnt);
				yield return new
					WaitForSeconds(wait_time);
			}
		}
		
	}
}
