using UnityEngine;
using System;

/// <summary>
/// "Leaving costs a life" confirm dialog; the callback gets true when the player confirms. The
/// panel stays active (it is looked up with FindObjectOfType); only its mask and content show.
/// </summary>
public class LifeSystemUI2 : MonoBehaviour
{
    public UISprite mask;
    public GameObject content;

    private Action<bool> callback;

    public void Show(Action<bool> callback)
    {
        this.callback = callback;
        AudioManager2.Play("界面弹出");
        mask.gameObject.SetActive(true);
        content.transform.localScale = Vector3.zero;
        iTween.ScaleTo(content, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", "easeOutBack"));
    }

    public void OnOkBtnClick()
    {
        AudioManager2.Play("执行操作");
        Hide(true);
    }

    public void OnCloseBtnClick()
    {
        AudioManager2.Play("关闭返回");
        Hide(false);
    }

    private void Hide(bool result)
    {
        iTween.Stop(content);
        mask.gameObject.SetActive(false);
        content.transform.localScale = Vector3.zero;
        Action<bool> c = callback;
        callback = null;
        if (c != null)
        {
            c(result);
        }
    }
}
