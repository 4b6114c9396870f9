using UnityEngine;

[System.Serializable]
public class NGUIButton {

	public GameObject rootObj;
	public Transform rootT;
	public UISprite spriteIcon;
	public UISprite spriteBG;
	public UILabel label;
	public UIButton uiButton;

	public void Init() { throw new System.NotImplementedException("Battle"); }
	public NGUIButton CloneItem(string name, Vector3 localPos) { throw new System.NotImplementedException("Battle"); }
}
