/*
 * Runs the start panel's name and start sequence. Start finds the labels, localizes the GO text
 * and the stage's name labels by language and game_type, and hides them. Each StartHintCat call to
 * PopUpNameObj scales up a name label. After the second call under type 0, the fifth under type 2,
 * or a one-second wait under type 1, the touch-to-start label grows and touches are allowed.
 * OnToutchEvent then shrinks all labels, shows the mini-map texture, plays two fades on the GO
 * label, and finally shows the mini-map masks and destroys the panel.
 */
using UnityEngine;
using System.Collections;

public class StartPanelSetting : MonoBehaviour {
	private Controller controller;
	private GameObject  startPanelObj;
	private GameObject[] nekoObj;
	private GameObject  hennekoNameObj;
	private GameObject  nekomataNameObj;
	private GameObject  toutchStartObj;
	
	private GameObject startObj;
	private TweenAlpha[] startTweenAlpha;
	
	private int popUpCount;
	[HideInInspector]
	public bool canToutchFlag;
	
	private bool isToutchedFlag = false;

	// Use this for innitialization 
	void Start () {
		controller = Controller.getInstance();
		
		// ステージ名
		string[] HENNEKO_NAME_J = new string[]{
			"ねこまっする",
			"ねこりっち",
			"ねこそふと",
			"ねここ",
			"ねこじょおう",
			"ねこさむらい",
			"ねこせいじん",
			"ねこかいぞく",
			"ねこゆうしゃ",
			"ねこみみみ"
		};
		// Both name tables are indexed by stage_no - 1, so type 0 needs a stage_no from 1 to 10.
		string[] HENNEKO_NAME_E = new string[]{
			"ＭＵＳＣＬＥ",
			"ＲＩＣＨ",
			"ＩＣＥＣＡＴ",
			"ＣＡＴＹ",
			"ＱＵＥＥＮ",
			"ＳＡＭＵ\nＲＡＩ",
			"ＡＬＩＥＮ",
			"ＰＩＲＡＴＥ",
			"ＨＥＲＯ",
			"ＴＲＩＣＡＴ"
		};
		
		startPanelObj = GameObject.Find("UI Root (2D)/Camera/Center/StartPanel");
		
		nekoObj = new GameObject[5];
		for(int i = 0; i < 5; i++)
		{
			// Children Neko_01 to Neko_05 must exist, or the .gameObject access throws.
			nekoObj[i] = startPanelObj.transform.Find("Neko_0" + (i+1)).gameObject;
		}
		
		hennekoNameObj = startPanelObj.transform.Find("henneko_name").gameObject;
		hennekoNameObj.GetComponent<UILabel>().enabled = false;
		
		nekomataNameObj = startPanelObj.transform.Find("nekomata_name").gameObject;
		nekomataNameObj.GetComponent<UILabel>().enabled = false;
		
		toutchStartObj = startPanelObj.transform.Find("ToutchStart").gameObject;
		toutchStartObj.GetComponent<UILabel>().enabled = false;
		
		
		startObj = GameObject.Find("UI Root (2D)/Camera/Center/MenuList/Start");
		if(Controller.getInstance().data.system_language == SaveData.LANGUAGE.JAPANESE){
			startObj.GetComponent<UILabel>().text = ("はじめ！");
		}
		else{
			startObj.GetComponent<UILabel>().text = ("ＧＯ！");
		}
		// At least two TweenAlpha components are expected here, and the touch sequence plays them
		// in order.
		startTweenAlpha = startObj.GetComponents<TweenAlpha>();
		
		if(controller.game_type == 0){
			if(Controller.getInstance().data.system_language == SaveData.LANGUAGE.JAPANESE){
				nekomataNameObj.GetComponent<UILabel>().text = ( "ねこまた" );
				hennekoNameObj.GetComponent<UILabel>().text = ( HENNEKO_NAME_J[(controller.stage_no-1)] );
			}
			else{
				nekomataNameObj.GetComponent<UILabel>().text = ( "ＮＥＫＯ\nＭＡＴＡ" );
				hennekoNameObj.GetComponent<UILabel>().text = ( HENNEKO_NAME_E[(controller.stage_no-1)] );
			}
		}
		else if(controller.game_type == 2){
			if(Controller.getInstance().data.system_language == SaveData.LANGUAGE.JAPANESE){
				nekomataNameObj.GetComponent<UILabel>().text = ( "ねこまたＸ５" );
			}
			else{
				nekomataNameObj.GetComponent<UILabel>().text = ( "ＮＥＫＯＭＡＴＡ" );
			}
			// Type 2 also moves the nekomata label; type 1 leaves the text of both labels
			// untouched.
			nekomataNameObj.transform.localPosition = new Vector3(0.0f, 176.5f, 0.0f);
		}
		
		popUpCount = 0;
		canToutchFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/**
	 * _isNekomata ねこまた名モードオン
	 */
	public void PopUpNameObj(bool _isNekomata){
		popUpCount++;
		if(controller.game_type == 0){
			if(_isNekomata == true){
				nekomataNameObj.GetComponent<UILabel>().enabled = true;
				nekomataNameObj.GetComponent<TweenScale>().to = new Vector3(1.0f,1.0f,1.0f);
				nekomataNameObj.GetComponent<TweenScale>().enabled = true;
			}
			else{
				hennekoNameObj.GetComponent<UILabel>().enabled = true;
				hennekoNameObj.GetComponent<TweenScale>().to = new Vector3(1.0f,1.0f,1.0f);
			}
			// The second call under type 0 hooks the end of the henneko scale tween, so the touch
			// prompt appears when that tween finishes.
			if(popUpCount == 2){
				EventDelegate.Set(hennekoNameObj.GetComponent<TweenScale>().onFinished, new EventDelegate.Callback(OnHennekoScaleFinished));
			}
		}
		else if(controller.game_type == 1){
			StartCoroutine("WaitFishPopUp");
		}
		else if(controller.game_type == 2){
			if(_isNekomata == true){
				nekomataNameObj.GetComponent<UILabel>().enabled = true;
				nekomataNameObj.GetComponent<TweenScale>().to = new Vector3(1.2f,1.2f,1.2f);
				nekomataNameObj.GetComponent<TweenScale>().enabled = true;
			}
			else{
				hennekoNameObj.GetComponent<TweenScale>().to = new Vector3(1.0f,1.0f,1.0f);
			}
			if(popUpCount == 5){
				EventDelegate.Set(hennekoNameObj.GetComponent<TweenScale>().onFinished, new EventDelegate.Callback(OnHennekoScaleFinished));
			}
		}
		if(_isNekomata == false){
			// For both types, any non-nekomata call restarts the henneko scale tween, and its
			// finish carries the callback set above.
			hennekoNameObj.GetComponent<TweenScale>().enabled = true;
		}
	}
	
	private IEnumerator WaitFishPopUp()
	{
		// Type 1 has no name tween to end on, so the touch prompt follows a fixed one-second
		// delay.
		yield return new WaitForSeconds(1.0f);
		OnHennekoScaleFinished();
	}
	
	private void OnHennekoScaleFinished(){
		toutchStartObj.GetComponent<TweenScale>().to = new Vector3(1.0f,1.0f,1.0f);
		toutchStartObj.GetComponent<TweenScale>().enabled = true;
		toutchStartObj.GetComponent<UILabel>().enabled = true;
		
		EventDelegate.Set(toutchStartObj.GetComponent<TweenScale>().onFinished, new EventDelegate.Callback(OnToutchStartScaleFinished));
	}
	
	private void OnToutchStartScaleFinished(){
		// From this point StartHintCat's Update forwards touches to OnToutchEvent.
		canToutchFlag = true;
	}
	
	// 無条件で画面がタップされたら、表示が消える
	public void OnToutchEvent(){
		// Every surviving StartHintCat forwards the same touch, so only the first call goes on.
		if(isToutchedFlag == false){
			isToutchedFlag = true;
		}else{
			return;
		}
		
		hennekoNameObj.GetComponent<TweenScale>().to = new Vector3(0.0f,0.0f,0.0f);
		hennekoNameObj.GetComponent<TweenScale>().duration = 0.5f;
		hennekoNameObj.GetComponent<TweenScale>().enabled = true;
		
		nekomataNameObj.GetComponent<TweenScale>().to = new Vector3(0.0f,0.0f,0.0f);
		nekomataNameObj.GetComponent<TweenScale>().enabled = true;
		nekomataNameObj.GetComponent<TweenScale>().duration = 0.5f;
		
		toutchStartObj.GetComponent<TweenScale>().to = new Vector3(0.0f,0.0f,0.0f);
		toutchStartObj.GetComponent<TweenScale>().enabled = true;
		toutchStartObj.GetComponent<TweenScale>().duration = 0.5f;
		
		// Shows the mini-map search texture while the GO label fades.
		GameObject.Find("UI Root (2D)/Camera/Center/MenuList/Sprite - mini_map/Mask").gameObject.GetComponent<Mask>().OnDrawTexture();
		startTweenAlpha[0].enabled = true;
		// The second fade is chained from the end of the first; Start must have found at least two
		// TweenAlpha components.
		EventDelegate.Set(startTweenAlpha[0].onFinished, new EventDelegate.Callback(OnStartAlpha0Finished));
	}
	
	private void OnStartAlpha0Finished(){
		startTweenAlpha[1].enabled = true;
		EventDelegate.Set(startTweenAlpha[1].onFinished, new EventDelegate.Callback(OnStartAlpha1Finished));
	}
	
	private void OnStartAlpha1Finished(){
		GameObject.Find("UI Root (2D)/Camera/Center/MenuList/Sprite - mini_map/Mask").gameObject.GetComponent<Mask>().OnDrawMaskObject();
		// Removes the panel, and everything parented under it, once the masks are shown.
		Destroy(startPanelObj);
	}
}
