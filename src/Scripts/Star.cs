/*
 * Shows up to three stars for one stage's clear record: Start finds three star sprites under
 * current and sets them to star_disable, and each frame lights stars according to that stage's
 * stage_clear_flg value.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	public GameObject current;
	public int stageNo;
	private GameObject[] star;
	private Controller controller;
	
	// Use this for initialization
	void Start () {

		controller = Controller.getInstance();
		star = new GameObject[3];
		star[0] = current.transform.Find("Sprite - Star_0_1").gameObject;
		star[1] = current.transform.Find("Sprite - Star_0_2").gameObject;
		star[2] = current.transform.Find("Sprite - Star_0_3").gameObject;

		for(int i = 0; i < 3; i++)
		{
			star[i].GetComponent<UISprite>().spriteName = "star_disable";
		}
	}
	
	// Update is called once per frame
	void Update () {
		// stageNo is one-based. A value of 1 or 10 lights one star, 11, 101 or 110 light two, 111
		// lights three, and any other value leaves the sprites unchanged.
		switch(controller.data.stage_clear_flg[stageNo-1])
		{
		case 10:
		case 1:
			star[0].GetComponent<UISprite>().spriteName = "star_able";
			break;
		case 11:
		case 101:
		case 110:
			star[0].GetComponent<UISprite>().spriteName = "star_able";
			star[1].GetComponent<UISprite>().spriteName = "star_able";
			break;
		case 111:
			star[0].GetComponent<UISprite>().spriteName = "star_able";
			star[1].GetComponent<UISprite>().spriteName = "star_able";
			star[2].GetComponent<UISprite>().spriteName = "star_able";
			break;
		}
	}
}
