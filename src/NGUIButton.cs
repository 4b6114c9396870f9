using UnityEngine;

[System.Serializable]
public class NGUIButton {

	public GameObject rootObj;
	public Transform rootT;
	public UISprite spriteIcon;
	public UISprite spriteBG;
	public UILabel label;
	public UIButton uiButton;

	/// <summary>
	/// The background is the root's sprite or a child sprite named "Background"; the icon is the
	/// child sprite named "Icon" and the label the child label named "CostVal".
	/// </summary>
	public void Init() {
		rootT = rootObj.transform;
		uiButton = rootObj.GetComponent<UIButton>();
		spriteBG = rootObj.GetComponent<UISprite>();
		foreach (UISprite s in rootObj.GetComponentsInChildren<UISprite>(true)) {
			if (s.gameObject.name == "Icon") spriteIcon = s;
			else if (s.gameObject.name == "Background") spriteBG = s;
		}
		foreach (UILabel l in rootObj.GetComponentsInChildren<UILabel>(true)) {
			if (l.gameObject.name == "CostVal") label = l;
		}
	}

	/// <summary>
	/// The clone gets the same parent and scale, placed posOffset away from this button.
	/// </summary>
	public NGUIButton CloneItem(string name, Vector3 posOffset) {
		GameObject clone = (GameObject)Object.Instantiate(rootObj);
		clone.name = name;
		NGUIButton button = new NGUIButton();
		button.rootObj = clone;
		button.Init();
		button.rootT.parent = rootT.parent;
		button.rootT.localPosition = rootT.localPosition + posOffset;
		button.rootT.localScale = rootT.localScale;
		return button;
	}
}
