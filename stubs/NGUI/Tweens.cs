// Stand-in for NGUI 3.x tweens: UITweener and TweenPosition, TweenScale, TweenAlpha, TweenColor.
using System;
using System.Collections.Generic;
using UnityEngine;

// Plays while enabled, from Update: after delay, the factor runs 0 to 1 over duration (unscaled time unless
// ignoreTimeScale is off) through animationCurve (straight lines between its keys). Once: stops at the end,
// disables itself and runs onFinished with current set; PingPong: goes back and forth.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public static UITweener current;

	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1;
	public int tweenGroup;

	bool mStarted;
	float mStartTime, mLast, mFactor, mDirection = 1;

	void Update()
	{
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = mLast = now + delay; }
		if (now < mStartTime) return;
		float delta = now - mLast;
		mLast = now;
		mFactor += duration > 0 ? mDirection * delta / duration : mDirection;
		if (style == Style.PingPong)
		{
			if (mFactor > 1) { mFactor = 2 - mFactor; mDirection = -1; }
			if (mFactor < 0) { mFactor = -mFactor; mDirection = 1; }
			Sample(mFactor, false);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		bool finished = mDirection > 0 ? mFactor >= 1 : mFactor <= 0;
		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		UITweener was = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = was; }
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
		Update();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction; the delay counts again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0 ? 1 : 0;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Evaluate(factor), isFinished); }

	float Evaluate(float t)
	{
		Keyframe[] k = animationCurve != null ? animationCurve.keys : null;
		if (k == null || k.Length == 0) return t;
		if (t <= k[0].time) return k[0].value;
		for (int i = 1; i < k.Length; i++)
			if (t <= k[i].time) return k[i - 1].value + (k[i].value - k[i - 1].value) * (t - k[i - 1].time) / (k[i].time - k[i - 1].time);
		return k[k.Length - 1].value;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// The object's tweener of type T (added if missing), set to play once from the start over duration.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0;
		comp.mDirection = 1;
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
		comp.enabled = true;
		return comp;
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }
	protected static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0) { comp.Sample(1, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0) { comp.Sample(1, true); comp.enabled = false; }
		return comp;
	}
}

// The alpha of the object's widget or panel.
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Lerp(from, to, factor);
	}
}

// The colour of the object's widget.
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}
