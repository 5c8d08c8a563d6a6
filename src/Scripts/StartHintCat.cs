/*
 * Manages one character icon on the start panel. Start reads an id from the object's name, or
 * treats an object named Osakana as the fish entry, and destroys icons that don't fit the current
 * game_type. Animation waits a staggered delay, shows and scales up the icon with its target's
 * sprite, asks StartPanelSetting to pop up a name, then alternates two frames. Once the panel
 * allows touches, each new touch is forwarded to it and shrinks the icon.
 */
using UnityEngine;
using System.Collections;

public class StartHintCat : MonoBehaviour {
	private tk2dSprite sprite;
	private int sprite_id;
	private float wait_time;
	private int anime_cnt;
	private int atari_id;
	private int id = -1;
	
	private GameObject startPanelObj;
	
	private bool isPopUpNameFlag;
	
	private struct Osakana{
		public GameObject fish;
		public GameObject label;
	};
	
	Osakana osakanaObj;
	
	// Use this for initialization
	void Start () {
		Controller controller = Controller.getInstance();
		
		startPanelObj = GameObject.Find("UI Root (2D)/Camera/Center/StartPanel");
		
		if(this.name!="Osakana"){
			// Characters 5 and 6 of the name hold the id, so 04 in those places gives 4; a shorter
			// name makes Substring throw.
			id = int.Parse(this.name.Substring(5, 2));
		}
		else{
			osakanaObj.fish  = startPanelObj.transform.Find("Osakana").gameObject;
			osakanaObj.label = startPanelObj.transform.Find("Osakana/Label").gameObject;
			osakanaObj.fish.GetComponent<UISprite>().enabled = false;
			osakanaObj.label.GetComponent<UILabel>().enabled = false;
		}
		
		isPopUpNameFlag = false;
		
		if(controller.game_type == 0){
			// Type 0 keeps only even ids and maps them to targets, so id 2 gives atari_id 0 and id
			// 4 gives 1; Osakana keeps id -1 and is destroyed here.
			if((id<0)||(id%2!=0)){
				Destroy(this.gameObject);
				return;
			}
			atari_id = id/2-1;
		}
		else if(controller.game_type == 1){
			if(id>=0){
				Destroy(this.gameObject);
				return;
			}
		}
		else if(controller.game_type == 2){
			if(id<0){
				Destroy(this.gameObject);
				return;
			}
			int[] sort_table = new int[]{3,1,0,2,4};
			// Type 2 indexes the table with id-1, so ids 1 to 5 map to targets 3, 1, 0, 2 and 4.
			atari_id = sort_table[id-1];
		}

		StartCoroutine("Animation");
	}

	// Update is called once per frame
	void Update () {

		// タッチされたら消す
		if(startPanelObj.GetComponent<StartPanelSetting>().canToutchFlag==true){
			for (int ii = 0; ii < Input.touchCount; ii++){
				if (Input.GetTouch(ii).phase == TouchPhase.Began){
					startPanelObj.GetComponent<StartPanelSetting>().OnToutchEvent();
					iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f));
				}
			}
		}
	}
	
	IEnumerator Animation()
	{
		Controller controller = Controller.getInstance();
		this.wait_time = atari_id;
        if(controller.game_type == 0){
			// The delay is 4 seconds plus a stagger: atari_id 2 waits 4.4 s under type 0 and 4.2 s
			// under type 2, while type 1 keeps atari_id 0 and waits 4 s.
			wait_time = 4 + wait_time/5;
		}
		else if(controller.game_type == 1){
			wait_time = 4 + wait_time/5;
		}
		else if(controller.game_type == 2){
			wait_time = 4 + wait_time/10;
		}
		yield return new WaitForSeconds(wait_time);
 		if(Controller.getInstance().game_type != 1){
			this.sprite = gameObject.GetComponent<tk2dSprite>();
			sprite_id = controller.main.atari_obj[atari_id].GetComponent<tk2dSprite>().spriteId;
			// The revealed icon copies its target's frame pair, rounded down to an even id.
			sprite_id = sprite_id/2*2;
			sprite.SetSprite(sprite_id);
		}
		if(controller.game_type == 0){
			this.gameObject.renderer.enabled = true;
			iTween.ScaleTo(this.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 1.0f);
		}
		else if(controller.game_type == 1){
			osakanaObj.fish.GetComponent<UISprite>().enabled = true;
			osakanaObj.label.GetComponent<UILabel>().enabled = true;
			iTween.ScaleTo(osakanaObj.fish, new Vector3(1.5f, 1.5f, 1.5f), 1.0f);
		}
		else if(controller.game_type == 2){
			this.gameObject.renderer.enabled = true;
			iTween.ScaleTo(this.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 1.0f);
		}
		
		wait_time = 0.1f;
		anime_cnt = 0;
		
		if(isPopUpNameFlag==false || this.name == "Osakana"){
			
			bool nekomataFlag;
			if(Controller.getInstance().game_type == 0){
				// Id 2 under type 0 and id 1 under type 2 ask for the nekomata name; every other
				// icon asks for the henneko name.
				nekomataFlag = ( id == 2 )? true : false;
			}
			else if(Controller.getInstance().game_type == 2){
				nekomataFlag = ( id == 1 )? true : false;
			}
			else{
				nekomataFlag = false;
			}
			
			startPanelObj.GetComponent<StartPanelSetting>().PopUpNameObj(nekomataFlag);
		}
		
		while(true){
			if(Controller.getInstance().game_type != 1){
				this.anime_cnt = (this.anime_cnt + 1)%2;
				this.sprite.SetSprite(this.sprite_id + this.anime_cnt);
			}
			yield return new WaitForSeconds(wait_time);
		}
		
	}
}
