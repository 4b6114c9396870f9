// Stand-in for iTween, iTweenPath and iTweenEvent: argument tables and path storage; the tweens themselves run later.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInCubic, easeInQuart, easeOutExpo, easeInOutSine, easeOutCirc, linear, easeOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInOutElastic }
	public enum LoopType { none, loop, pingPong }

	// Pairs of key and value.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }
	public static void ScaleTo(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }
	public static void PunchScale(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }
	public static void RotateTo(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }
	public static void RotateBy(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }
	public static void AudioTo(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }
	public static void AudioFrom(GameObject target, Hashtable args) { throw new NotImplementedException("Start"); }

	// Ends every tween on the object.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}
}

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();
}

public class iTweenEvent : MonoBehaviour
{
	public Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
	public void Play() { throw new NotImplementedException("Start"); }
}
