// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha): an enabled tween moves its
// value each frame over duration, then turns itself off and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		Sample(0f);
	}

	protected void Update()
	{
		factor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (factor < 1f)
		{
			Sample(factor);
			return;
		}
		factor = 1f;
		Sample(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		Color c = w.color;
		c.a = from * (1f - f) + to * f;
		w.color = c;
	}
}
