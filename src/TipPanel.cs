/*
 * Shows one guidance tip with a label and a sprite at a given position, reachable through the
 * static tipPanel once Start has run.
 */
using UnityEngine;
public class TipPanel : MonoBehaviour
{
    public static TipPanel tipPanel;
	void Start ()
	{
		Hide();
        tipPanel = this;
	}
    public UILabel TipLabel;
    public UISprite TipSprite;

    public bool isShow = false;
	public void Hide(){
        isShow=false;
        // Hidden by scaling to zero, so the object stays active and isShow tracks visibility.
        gameObject.transform.localScale=Vector3.zero;
	}
	
    /// <summary>
    /// 显示强制引导提示
    /// </summary>
    /// <param name="tip">Tip.</param>
    /// <param name="imgname">被指示对象.</param>
    /// <param name="lacation">提示到被指示对象的位置.</param>
    /// <param name="offset">显示的偏移量.</param>
    public void Show(string tip,string imgname,Vector3 lacation,Vector3 offset){
       
        if(isShow){
            Hide();
        }
		TipLabel.text = tip;
        // The world position is set first, then the offset is added in local space.
        gameObject.transform.position=lacation;
        gameObject.transform.localPosition+=offset;
        gameObject.transform.localScale =Vector3.one;
        TipSprite.spriteName=imgname;
        gameObject.SetActive(true);
        isShow = true;
	}
}
