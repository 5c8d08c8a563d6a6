/*
 * Empty behaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class HintTime : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
