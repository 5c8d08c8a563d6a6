// Stand-in for NGUI's tweens: enabled (or played), a tween waits its delay, moves from `from` to `to`
// over its duration, then disables itself and calls every delegate of onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool begun;
	float startTime;

	void OnEnable() { begun = false; }

	public void Play()
	{
		begun = false;
		enabled = true;
	}

	void Update()
	{
		if (!begun)
		{
			begun = true;
			startTime = Time.time + delay;
		}
		if (Time.time < startTime) return;
		float factor = duration > 0 ? Mathf.Clamp01((Time.time - startTime) / duration) : 1;
		Apply(factor);
		if (factor < 1) return;
		enabled = false;
		foreach (var d in new List<EventDelegate>(onFinished)) d.Execute();
	}

	protected abstract void Apply(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Apply(float factor)
	{
		var widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
