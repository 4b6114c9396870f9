// Stand-in for NGUI 3.x helpers: EventDelegate, NGUITools, NGUIMath, NGUIText.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;
	readonly MonoBehaviour mTarget;
	readonly string mMethodName;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	// Adds the callback unless the list has it already.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) if (d.mCallback != null && d.mCallback.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	internal void Execute()
	{
		if (mCallback != null) mCallback();
		else if (mTarget != null) GameObject.Call(mTarget, mMethodName);
	}

	internal static void Execute(List<EventDelegate> list)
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
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans) { throw new NotImplementedException("Start"); }
}

public static class NGUIText
{
	public static Font dynamicFont;
	public static UIFont bitmapFont;
}
