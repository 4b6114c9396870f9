// Stand-in for NGUI 3.x widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UIPanel, UIAtlas, UIFont, UIRoot, UIAnchor, UIDrawCall.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour { }

public class UIPanel : UIRect { }

public class UIWidget : UIRect
{
	UIPanel mPanel;

	// The panel above this widget, found on first use.
	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject); return mPanel; }
		set { mPanel = value; }
	}

	public Color color { get; set; } = Color.white;
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
}

public abstract class UIBasicSprite : UIWidget
{
	float mFill = 1;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
	public void MakePixelPerfect() { throw new NotImplementedException("Start"); }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	public string text { get; set; } = "";
	public Effect effectStyle { get; set; }
	public Color effectColor { get; set; } = Color.black;
	public Vector2 effectDistance { get; set; } = new Vector2(1, 1);
	public Vector2 printedSize { get { throw new NotImplementedException("Start"); } }
}

public class UISpriteData { }

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial { get; set; }
	public UISpriteData GetSprite(string name) { throw new NotImplementedException("Start"); }
}

public class UIFont : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { Top, Bottom, Center }

	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
}

public class UIDrawCall : MonoBehaviour
{
	public static void ReleaseAll() { throw new NotImplementedException("Start"); }
}
