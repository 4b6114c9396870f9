// Stand-in for NGUI 3.x controls and events: UIButton, UIProgressBar/UISlider, UIToggle, UIScrollView, UIGrid, UITable, UICamera, UIEventListener.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Enabled while its collider is; without a collider, never.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && c != null && c.enabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
	}

	// Runs onClick with current set to this button, unless disabled or inside another button's click.
	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1;

	// A change notifies onChange while the bar is enabled and active.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (enabled && gameObject != null && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}
}

// A drag along the slider moves its value by the dragged share of its width.
public class UISlider : UIProgressBar
{
	void OnDrag(Vector2 delta)
	{
		UIWidget widget = GetComponent<UIWidget>();
		value += delta.x / (widget != null ? widget.width : 100);
	}
}

// A check box: takes startsActive when it starts, and a click flips it.
public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool startsActive;
	bool mValue, mStarted;

	// Before Start this is startsActive. A change runs onChange with current set to this toggle.
	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set
		{
			if (!mStarted) { startsActive = value; return; }
			if (mValue == value) return;
			mValue = value;
			UIToggle was = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = was; }
		}
	}

	void Start()
	{
		mValue = !startsActive;
		mStarted = true;
		value = startsActive;
	}

	void OnClick() { if (enabled) value = !value; }
}

// No clipping here: the content moves freely and never counts as out of bounds.
public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;
	Vector3 mStart;

	void Awake() { mStart = transform.localPosition; }

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical) { return false; }
	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
	// Back to where the view was when it woke.
	public void ResetPosition() { transform.localPosition = mStart; }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

// Active children one after another, cellWidth by cellHeight apart, a new line after maxPerLine (0: one line).
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200, cellHeight = 200;
	public int maxPerLine;
	public bool repositionNow { get; set; }

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			int along = maxPerLine > 0 ? i % maxPerLine : i, line = maxPerLine > 0 ? i / maxPerLine : 0;
			bool h = arrangement == Arrangement.Horizontal;
			t.localPosition = new Vector3((h ? along : line) * cellWidth, -(h ? line : along) * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

// Active children in rows of columns (0: one row), each as big as its first widget plus padding; rows go down or up.
public class UITable : UIWidgetContainer
{
	public enum Direction { Down, Up }

	public Direction direction = Direction.Down;
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow { get; set; }

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition()
	{
		float x = 0, y = 0, rowHeight = 0, sign = direction == Direction.Down ? -1 : 1;
		int column = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			UIWidget w = t.GetComponentInChildren<UIWidget>();
			float width = w != null ? w.width + 2 * padding.x : 2 * padding.x, height = w != null ? w.height + 2 * padding.y : 2 * padding.y;
			t.localPosition = new Vector3(x + width / 2, y + sign * height / 2, t.localPosition.z);
			x += width;
			rowHeight = Math.Max(rowHeight, height);
			if (columns > 0 && ++column == columns) { column = 0; x = 0; y += sign * rowHeight; rowHeight = 0; }
		}
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix { get; set; } = "";
}

// Touches on UI objects come from the host: Click and Drag send what NGUI's UICamera sends on a tap or a swipe.
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;

	// The camera of the first active UICamera.
	public static Camera mainCamera { get { UICamera c = FindObjectOfType<UICamera>(); return c != null ? c.camera : null; } }
	public static Camera currentCamera { get { return mainCamera; } }

	// OnPress(true), OnPress(false), OnClick to every component of an active object (UIButton, UIToggle, UIEventListener, scripts).
	public static void Click(GameObject go)
	{
		if (Press(go)) Release(go);
	}

	// A finger down and held on an object: OnPress(true); false if it cannot be touched.
	public static bool Press(GameObject go)
	{
		if (!Touch(go)) return false;
		Send(go, "OnPress", true);
		return true;
	}

	// The finger up: OnPress(false), OnClick, unless the object is gone meanwhile.
	public static void Release(GameObject go)
	{
		if (go == null) return;
		Send(go, "OnPress", false);
		Send(go, "OnClick");
	}

	// OnPress(true), OnDrag(delta), OnPress(false); the mouse goes down on the object the next frame and up delta away the frame after.
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (!Touch(go)) return;
		Camera cam = mainCamera ?? Camera.main;
		Vector3 from = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
		from.z = 0;
		Input.Press(go, from, from + delta);
		Send(go, "OnPress", true);
		Send(go, "OnDrag", delta);
		Send(go, "OnPress", false);
	}

	// A hidden object, or one whose collider is off, cannot be touched.
	static bool Touch(GameObject go)
	{
		if (!go.activeInHierarchy) { Debug.LogError("UICamera: " + go.name + " is not active"); return false; }
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return false;
		hoveredObject = go;
		return true;
	}

	static void Send(GameObject go, string message, params object[] args)
	{
		foreach (Component c in go.GetComponents<Component>()) if (c != null) GameObject.Call(c, message, args);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onHover;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}
