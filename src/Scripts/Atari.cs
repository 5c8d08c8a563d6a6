/*
 * Animates a target object by alternating two sprite frames every 0.1 seconds, once a Controller
 * exists, and gives it a 1.5-unit box collider; setSprite changes the base frame without resetting
 * the alternation.
 */
using UnityEngine;
using System.Collections;

public class Atari : MonoBehaviour {
	private tk2dSprite sprite;
	private int sprite_id;
	private int anime_cnt;
	private float wait_time;
	public int atari_type = 1;
	// Use this for initialization
	void Awake () {
		this.sprite = gameObject.GetComponent<tk2dSprite>();
		// This rounds down to an even id, so 13 becomes 12 and frames 12 and 13 alternate.
		sprite_id = sprite.spriteId/2*2;
		anime_cnt = 0;
		if(gameObject.GetComponent<BoxCollider2D>()){
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
		}
		else{
			gameObject.AddComponent<BoxCollider2D>();
		}
		gameObject.GetComponent<BoxCollider2D>().size = new Vector3(1.5f, 1.5f, 1f);
		gameObject.name = "Atari";
	}
	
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
	
	/// <summary>
	/// The id is used as given and is not rounded to even.
	/// </summary>
	public void setSprite(int id){
		this.sprite_id = id;
		sprite.SetSprite(this.sprite_id + this.anime_cnt);
	}
}
