using UnityEngine;

public class SpecialLock : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Set replaces any earlier callbacks; the object hides when its fade ends.
		EventDelegate.Set(GetComponent<TweenAlpha>().onFinished,  new EventDelegate.Callback(OnFinished));
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnFinished(){
		gameObject.SetActive(false);
	}
}
