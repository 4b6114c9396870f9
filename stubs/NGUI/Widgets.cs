// Stand-in for NGUI 3.x widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UIPanel, UIAtlas, UIFont, UIRoot, UIAnchor, UIDrawCall.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1;
}

public class UIPanel : UIRect
{
	public int depth;
}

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
	public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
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
	// The sprite's size in the atlas, if the atlas has it.
	public void MakePixelPerfect()
	{
		UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (data == null) return;
		width = data.width;
		height = data.height;
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	public string text { get; set; } = "";
	public Effect effectStyle { get; set; }
	public Color effectColor { get; set; } = Color.black;
	public Vector2 effectDistance { get; set; } = new Vector2(1, 1);
	public int fontSize = 16;

	// No font metrics here: each character is a square of fontSize.
	public Vector2 printedSize
	{
		get
		{
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			return new Vector2(longest * fontSize, lines.Length * fontSize);
		}
	}
}

public class UISpriteData
{
	public string name = "";
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial { get; set; }
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	// The sprite of that name, or null.
	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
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
	// No renderer: nothing to release.
	public static void ReleaseAll() { }
}
