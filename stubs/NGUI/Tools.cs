// Stand-in for NGUI 3.x helpers: EventDelegate, NGUITools, NGUIMath, NGUIText.
using System;
using System.Collections.Generic;
using UnityEngine;

// A callback kept as its target script and method name, so a copied (Instantiate) button calls the copied script.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[NonSerialized] readonly Callback mCallback;
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		mTarget = call.Target as MonoBehaviour;
		mMethodName = call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	// Adds the callback unless the list has it already.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) if (d.mCallback != null && d.mCallback.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	// A destroyed target is skipped; a callback that is not a script's method is called as it is.
	public void Execute()
	{
		if ((object)mTarget != null) { if (mTarget != null) GameObject.Call(mTarget, mMethodName); }
		else if (mCallback != null) mCallback();
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public static class NGUITools
{
	// The component on the object or the nearest parent that has one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	// A new child object "Sprite" under parent, holding a UISprite with the atlas and sprite.
	public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName)
	{
		GameObject go = new GameObject("Sprite");
		go.layer = parent.layer;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}
}

public static class NGUIMath
{
	// The world box around the active widgets at and below trans (each width by height, centred on its object).
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		Bounds b = new Bounds();
		Vector3 min = Vector3.zero, max = Vector3.zero;
		bool any = false;
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
			for (int i = 0; i < 4; i++)
			{
				Vector3 p = w.transform.TransformPoint(new Vector3((i % 2 - 0.5f) * w.width, (i / 2 - 0.5f) * w.height, 0));
				if (!any) { min = max = p; any = true; }
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		b.size = max - min;
		return b;
	}
}

public static class NGUIText
{
	public static Font dynamicFont;
	public static UIFont bitmapFont;
}
