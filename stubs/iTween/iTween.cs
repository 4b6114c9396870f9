// Stand-in for iTween, iTweenPath and iTweenEvent: each tween is an iTween component on its object, run by Update, all linear.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Keys read: position/scale/rotation/amount (Vector3 or Transform), x/y/z, volume, audiosource, path (Vector3[],
// Transform[] or an iTweenPath name), islocal, time (default 1), speed, delay, ignoretimescale, looptype, and
// onstart/onupdate/oncomplete with their target (default: the tweened object) and params, sent as messages.
// The start values are taken when the delay is over; a tween of the same kind then replaces a running one.
public class iTween : MonoBehaviour
{
	public enum EaseType { easeInCubic, easeInQuart, easeOutExpo, easeInOutSine, easeOutCirc, linear, easeOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInOutElastic }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, RotateBy, Punch, Audio }

	Kind kind;
	Hashtable args;
	bool local, realTime, reverse, begun;
	float time = 1, clock, last;
	string loop = "none";
	Vector3 from, to;
	Vector3[] path;
	AudioSource source;

	// Pairs of key and value.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	// amount is in whole turns.
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
	// Out by amount and back: one bump.
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Audio); }

	// Takes the given scale now and tweens back to the current one.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 now = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		args["scale"] = now;
		Launch(target, args, Kind.Scale);
	}

	public static void AudioFrom(GameObject target, Hashtable args)
	{
		AudioSource s = args["audiosource"] as AudioSource ?? target.GetComponent<AudioSource>();
		float now = s.volume;
		s.volume = Convert.ToSingle(args["volume"]);
		args["volume"] = now;
		Launch(target, args, Kind.Audio);
	}

	// Ends every tween on the object.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.local = args["islocal"] is bool && (bool)args["islocal"];
		t.realTime = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
		if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.clock = -Convert.ToSingle(args["delay"]);
		if (args.Contains("looptype")) t.loop = args["looptype"].ToString().ToLower();
		t.last = t.realTime ? Time.realtimeSinceStartup : Time.time;
	}

	void Update()
	{
		float now = realTime ? Time.realtimeSinceStartup : Time.time;
		clock += now - last;
		last = now;
		if (clock < 0) return;
		if (!begun) Begin();
		float t = time > 0 ? clock / time : 1;
		if (t < 1)
		{
			Apply(reverse ? 1 - t : t);
			Callback("onupdate");
			return;
		}
		Apply(reverse ? 0 : 1);
		Callback("onupdate");
		if (loop == "none") { enabled = false; Destroy(this); }
		else
		{
			clock = time > 0 ? clock % time : 0;
			if (loop == "pingpong") reverse = !reverse;
		}
		Callback("oncomplete");
	}

	void Begin()
	{
		begun = true;
		foreach (iTween other in gameObject.GetComponents<iTween>())
			if (other != this && other.begun && other.kind == kind) { other.enabled = false; Destroy(other); }
		if (kind == Kind.Audio) source = args["audiosource"] as AudioSource ?? GetComponent<AudioSource>();
		from = Current();
		to = kind == Kind.RotateBy || kind == Kind.Punch ? Vector3.zero : from;
		object v = args[kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : kind == Kind.Rotate ? "rotation" : "amount"];
		Transform tr = v as Transform;
		if (v is Vector3) to = (Vector3)v;
		else if (tr != null) to = kind == Kind.Move ? (local ? tr.localPosition : tr.position) : kind == Kind.Scale ? tr.localScale : tr.rotation.eulerAngles;
		if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);
		if (kind == Kind.Audio) to = new Vector3(Convert.ToSingle(args["volume"]), 0, 0);
		if (kind == Kind.RotateBy) to = from + to * 360;
		if (kind == Kind.Rotate) to = new Vector3(from.x + Turn(to.x - from.x), from.y + Turn(to.y - from.y), from.z + Turn(to.z - from.z));
		if (kind == Kind.Move && args.Contains("path")) path = Path(args["path"]);
		if (args.Contains("speed") && !args.Contains("time")) time = (to - from).magnitude / Convert.ToSingle(args["speed"]);
		Callback("onstart");
	}

	// The shorter way round.
	static float Turn(float d)
	{
		d %= 360;
		return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
	}

	// From the current position through the nodes.
	Vector3[] Path(object p)
	{
		List<Vector3> points = new List<Vector3> { from };
		if (p is Vector3[]) points.AddRange((Vector3[])p);
		else if (p is Transform[]) foreach (Transform t in (Transform[])p) points.Add(local ? t.localPosition : t.position);
		else foreach (iTweenPath ip in FindObjectsOfType<iTweenPath>()) if (ip.pathName == (string)p) { points.AddRange(ip.nodes); break; }
		return points.ToArray();
	}

	Vector3 Current()
	{
		switch (kind)
		{
			case Kind.Move: return local ? transform.localPosition : transform.position;
			case Kind.Rotate: case Kind.RotateBy: return (local ? transform.localRotation : transform.rotation).eulerAngles;
			case Kind.Audio: return new Vector3(source.volume, 0, 0);
			default: return transform.localScale;
		}
	}

	void Apply(float t)
	{
		Vector3 v = from + (to - from) * t;
		if (kind == Kind.Punch) v = from + to * Mathf.Sin(t * Mathf.PI);
		if (path != null)
		{
			float s = t * (path.Length - 1);
			int i = Math.Min((int)s, path.Length - 2);
			v = i < 0 ? from : path[i] + (path[i + 1] - path[i]) * (s - i);
		}
		switch (kind)
		{
			case Kind.Move: if (local) transform.localPosition = v; else transform.position = v; break;
			case Kind.Rotate: case Kind.RotateBy: if (local) transform.localRotation = Quaternion.Euler(v); else transform.rotation = Quaternion.Euler(v); break;
			case Kind.Audio: source.volume = v.x; break;
			default: transform.localScale = v; break;
		}
	}

	// Sends the method named under key, with key+"params", to every component of key+"target".
	void Callback(string key)
	{
		string method = args[key] as string;
		if (method == null) return;
		GameObject target = args[key + "target"] as GameObject ?? gameObject;
		foreach (Component c in target.GetComponents<Component>()) GameObject.Call(c, method, new object[] { args[key + "params"] });
	}
}

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
}

// Plays its Values as a MoveTo (src sets up only a move along a path).
public class iTweenEvent : MonoBehaviour
{
	public Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
	public void Play() { iTween.MoveTo(gameObject, new Hashtable(Values)); }
}
