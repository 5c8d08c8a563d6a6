/*
 * Base for stage objects: Start fetches the Controller and calls init, and each frame runs
 * alwaysProc, then normalProc unless the controller is locked. Delete destroys the object, or with
 * is_chace set, resets it next frame to its Awake pose and reruns init.
 */
using UnityEngine;

public class Objectbase : MonoBehaviour {
	protected  Controller controller;
	public  bool is_chace;
	protected bool is_init;
	private Vector3 default_pos;
	private Quaternion default_angle;
	
	// ステージ初期化時に呼ばれる
	protected virtual void init() {}
	
	// 制御されていない時のみ呼ばれる
	protected virtual void normalProc() {}
	
	// 制御時も必ず通る処理
	protected virtual void alwaysProc() {}

	// 画面がタップされた時の処理
	public virtual void onTap() {}
	
	// Use this for initialization
	void Awake () {
		// The pose is captured in Awake so that a reset restores the placement before any Start or
		// init moves it.
		default_pos   = transform.localPosition;
		default_angle = transform.localRotation;
	}
	
	void Start () {
		this.controller = Controller.getInstance();
		this.init();
	}
	
	// Update is called once per frame
	void Update () {
		if(is_init == true && is_chace == true){
			transform.localPosition = default_pos;
			transform.localRotation = default_angle;
			init();
			is_init = false;
		}
		
		this.alwaysProc();
		if(!controller.is_lock){
			this.normalProc();
		}
	}
	
	public void Delete(){
		if(is_chace == true){
			is_init = true;
		}else{
			Destroy(this.gameObject);
		}
	}
}
