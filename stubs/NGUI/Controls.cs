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

public class UISlider : UIProgressBar { }

public class UIToggle : UIWidgetContainer
{
	public bool startsActive;
}

public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical) { throw new NotImplementedException("Start"); }
	public void MoveRelative(Vector3 relative) { throw new NotImplementedException("Start"); }
	public void ResetPosition() { throw new NotImplementedException("Start"); }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIGrid : UIWidgetContainer
{
	public bool repositionNow { get; set; }
}

public class UITable : UIWidgetContainer
{
	public enum Direction { Down, Up }

	public Direction direction = Direction.Down;
	public bool repositionNow { get; set; }
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix { get; set; } = "";
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static GameObject hoveredObject;

	// The camera of the first active UICamera.
	public static Camera mainCamera { get { UICamera c = FindObjectOfType<UICamera>(); return c != null ? c.camera : null; } }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onHover;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}
