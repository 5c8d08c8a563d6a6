/*
 * Controls the visibility of four mask overlays under this object and of a search texture in the
 * menu UI. Start finds the masks and the texture and hides them all. OnDrawTexture later shows the
 * texture alone, and OnDrawMaskObject shows the masks and texture together and sets a flag. Once
 * that flag is set, stage 10 hides the texture again every frame.
 */
using UnityEngine;

public class Mask : MonoBehaviour {
	private GameObject[] maskObject;
	private GameObject texture;

	private GameObject  menuPanelObj;
	private GameObject  hintPanelObj;
	private GameObject  kakuninPanelObj;
	private GameObject  hint3DetailPanelObj;
	private GameObject  sHintPanelObj;
	private GameObject  sHint3DetailPanelObj;
	
	private bool isOnDrawFlag;
	// Use this for initialization
	void Start () {
		maskObject = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			// Children must be named Mask1 to Mask4; a missing child makes Find return null and
			// the .gameObject access throws.
			maskObject[i] = gameObject.transform.Find("Mask" + (i+1)).gameObject;
		}
		
		for(int i = 0; i < 4; ++i)
		{
			maskObject[i].GetComponent<MeshRenderer>().enabled = false;
		}

		texture = GameObject.Find("UI Root (2D)/Camera/Center/MenuList/Search/Texture").gameObject;
		texture.GetComponent<MeshRenderer>().enabled = false;
		
		menuPanelObj = GameObject.Find("UI Root (2D)/Camera/Center").gameObject.transform.Find("MenuPanel").gameObject;
		hintPanelObj = GameObject.Find("UI Root (2D)/Camera/Center").gameObject.transform.Find("HintPanel").gameObject;
		kakuninPanelObj = GameObject.Find("UI Root (2D)/Camera/Center").gameObject.transform.Find("KakuninPanel").gameObject;
		hint3DetailPanelObj = GameObject.Find("UI Root (2D)/Camera/Center").gameObject.transform.Find("Hint3DetailPanel").gameObject;
		sHintPanelObj = GameObject.Find("UI Root (2D)/Camera/Center").gameObject.transform.Find("SHintPanel").gameObject;
		sHint3DetailPanelObj = GameObject.Find("UI Root (2D)/Camera/Center").gameObject.transform.Find("SHint3DetailPanel").gameObject;

		isOnDrawFlag = false;
	}

		// Update is called once per frame
	void Update () {
		
		if(isOnDrawFlag == true && (Controller.getInstance().stage_no == 10))
		{
			// On stage 10, after OnDrawMaskObject, this overrides the enabled state set there, so
			// the texture stays hidden.
			texture = GameObject.Find("UI Root (2D)/Camera/Center/MenuList/Search/Texture").gameObject;
			texture.GetComponent<MeshRenderer>().enabled = false;
		}

	}


	public void OnDrawTexture(){
		texture = GameObject.Find("UI Root (2D)/Camera/Center/MenuList/Search/Texture").gameObject;
		texture.GetComponent<MeshRenderer>().enabled = true;
	}
	
	public void OnDrawMaskObject(){
		for(int i = 0; i < 4; i++)
		{
			maskObject[i].GetComponent<MeshRenderer>().enabled = true;
		}
		texture.GetComponent<MeshRenderer>().enabled = true;
		isOnDrawFlag = true;

	}
}
