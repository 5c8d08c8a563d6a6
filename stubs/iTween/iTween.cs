// Stand-in for iTween: a tween component on the target moves a value, the position, the scale or the
// rotation over "time" seconds (1 where none is given), sending "onupdate" (with the value) and
// "oncomplete" to the target's scripts; then it removes itself. The ease is linear.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The static calls turn their arguments into a Hashtable and pass it to Launch, which adds a
/// component holding the kind and the start and end vectors; that component's Update then
/// interpolates between them each frame.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutCubic, easeInOutQuart }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args, new Vector3(Convert.ToSingle(args["from"]), 0, 0), new Vector3(Convert.ToSingle(args["to"]), 0, 0));
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "position", args, target.transform.position, Target(target.transform.position, args)); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args, target.transform.localScale, Target(target.transform.localScale, args)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		var start = target.transform.rotation.eulerAngles;
		var end = new Vector3(Near(start.x, rotation.x), Near(start.y, rotation.y), Near(start.z, rotation.z));
		Launch(target, "rotation", Hash("time", time), start, end);
	}

	// the shorter way round
	static float Near(float from, float to) { return from + ((to - from) % 360 + 540) % 360 - 180; }

	static Vector3 Target(Vector3 current, Hashtable args)
	{
		foreach (var key in new[] { "position", "scale" }) if (args[key] is Vector3 v) return v;
		if (args.ContainsKey("x")) current.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) current.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) current.z = Convert.ToSingle(args["z"]);
		return current;
	}

	static void Launch(GameObject target, string kind, Hashtable args, Vector3 from, Vector3 to)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.from = from;
		tween.to = to;
		// Keys such as "delay", "looptype" and "oncompletetarget" are ignored in this stub, unlike
		// iTween, which honours them.
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		var v = Vector3.Lerp(from, to, t);
		switch (kind)
		{
			case "position": transform.position = v; break;
			case "scale": transform.localScale = v; break;
			case "rotation": transform.rotation = Quaternion.Euler(v); break;
		}
		if (args["onupdate"] is string onUpdate) gameObject.SendMessage(onUpdate, v.x);
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string onComplete) gameObject.SendMessage(onComplete);
	}
}
