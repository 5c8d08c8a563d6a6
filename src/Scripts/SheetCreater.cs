/*
 * Clones the scene object named _GameObject as a container named BoxSet_ plus the two-digit no.
 * Each frame it spawns one random cat prefab under that container with a random push, a spin and a
 * 0.45-radius circle collider, and it removes itself after 160 spawns.
 */
using UnityEngine;

public class SheetCreater : MonoBehaviour {
	private float timer;
	public  int no;
	private Transform parent;
	private int count = 160;

	// Use this for initialization
	void Start () {
		GameObject obj1 = GameObject.Find("_GameObject");
		obj1 = Instantiate(obj1) as GameObject;
		obj1.name = "BoxSet_" + no.ToString("00");
		parent = obj1.transform;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		
		// Random.Range(0, 32) excludes 32, so the doubled names run over even numbers from
		// Sprite_00 to Sprite_62.
		GameObject model = Resources.Load("Prefabs/cat/Sprite_" + (Random.Range(0, 32) * 2).ToString("00")) as GameObject;
		GameObject obj   = Instantiate(model) as GameObject;
		obj.rigidbody2D.AddForce(new Vector2(Random.Range(-500, 500), Random.Range(-500, 500)));
		obj.rigidbody2D.AddTorque(Random.Range(-100, 100));
		obj.AddComponent<CircleCollider2D>();
		obj.GetComponent<CircleCollider2D>().radius = 0.45f;
		obj.transform.parent = parent;
		count--;
		if(count <= 0){
			Destroy(this);
		}
	}
}
