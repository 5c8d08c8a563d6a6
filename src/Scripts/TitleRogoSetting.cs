/*
 * Each frame loads language-specific textures from Resources, assigning one to both logo images
 * and one to the title image, and picks Japanese or English art from the saved system language.
 */
using UnityEngine;

public class TitleRogoSetting : MonoBehaviour {
	private GameObject[] rogoObject;
	private GameObject titleObject;
	private Controller controller;
	
	// Use this for initialization
	void Start () {
		controller = Controller.getInstance();
		
		rogoObject = new GameObject[2];
		rogoObject[0] = transform.Find("img_rogo_0").gameObject;
		rogoObject[1] = transform.Find("img_rogo_1").gameObject;
		
		titleObject = transform.Find("img_title").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(controller.data.system_language == SaveData.LANGUAGE.JAPANESE){
			foreach(GameObject rogo in rogoObject){
				// Because this runs every frame, a change of language shows on the next frame
				// without reloading the scene.
				Texture tex = Resources.Load("UIs/img_rogo_Japanese") as Texture;
				
				// A missing logo texture returns from Update before the title is set, leaving the
				// previous textures in place, and the load is tried again next frame.
				if(tex == null){
					return;
				}else{
					rogo.GetComponent<UITexture>().mainTexture = tex;
				}
			}
			
			Texture tex1 = Resources.Load("UIs/img_title_Japanese") as Texture;
			
			if(tex1 == null){
				return;
			}else{
				titleObject.GetComponent<UITexture>().mainTexture = tex1;
			}
		}
		else{
			foreach(GameObject rogo in rogoObject){
				Texture tex = Resources.Load("UIs/img_rogo_English") as Texture;
				
				if(tex == null){
					return;
				}else{
					rogo.GetComponent<UITexture>().mainTexture = tex;
				}
			}
			
			Texture tex1 = Resources.Load("UIs/img_title_English") as Texture;
			
			if(tex1 == null){
				return;
			}else{
				titleObject.GetComponent<UITexture>().mainTexture = tex1;
			}
		}
	}
}
