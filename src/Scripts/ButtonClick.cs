/*
 * Marks a click and records the clicked object's name on the instance from
 * Controller.getInstance().
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {
	// ボタンがタップされた時にNGUIから呼ばれる
	void OnClick () {
		Controller controller = Controller.getInstance();
		controller.is_click = true;
		controller.click_name = gameObject.name;
	}
}
