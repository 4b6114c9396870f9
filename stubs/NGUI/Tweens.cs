// Stand-in for NGUI 3.x tweens: UITweener and TweenPosition, TweenScale, TweenAlpha, TweenColor.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public Style style = Style.Once;
	public float delay;
	public float duration = 1;
	public int tweenGroup;

	public void PlayForward() { throw new NotImplementedException("Start"); }
	public void ResetToBeginning() { throw new NotImplementedException("Start"); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { throw new NotImplementedException("Start"); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) { throw new NotImplementedException("Start"); }
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
}

public class TweenColor : UITweener { }
