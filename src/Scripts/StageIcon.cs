using UnityEngine;

public class StageIcon : MonoBehaviour {
	public GameObject parent;
	// Use this for initialization
	void Start () {
		EventDelegate.Set(GetComponent<TweenScale>().onFinished,  new EventDelegate.Callback(OnFinished));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Once the scale tween ends, the parent's sprite replaces this one.
	/// </summary>
	void OnFinished(){
		parent.GetComponent<UISprite>().enabled = true;
		GetComponent<UISprite>().enabled = false;
	}
}
