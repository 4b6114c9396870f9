/*
 * Modal message box with up to three buttons, reached through the static MessageBox set in Awake.
 * Show uses a MessageButtonType to choose which buttons, labels and title sprite are visible,
 * stores the callback and scales the window in. Each click handler records a result code and calls
 * Hide. Hide scales the window out, and HideTweenEnd, run when that tween completes, deactivates
 * the window and only then passes resultValue to the stored callback. Calling Show while the
 * window is open drops the pending callback before hiding the old window.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour
{
    /// <summary>
    /// 回调的委托
    /// </summary>
    public delegate void OnMessageWindowResult(int result);
  
    public UILabel TipLabel;
    private UILabel Button1Label;
    private UILabel Button2Label;

    public static MessageWindow MessageBox = null;
    public UIButton Button1;
    public UIButton Button2;
    public UIButton Button3;  
    public UISprite TitleSprite;
    public GameObject CloseButton;

    /// <summary>
    /// 是否正在显示
    /// </summary>
    private bool isShow;
    /// <summary>
    /// Set on each Show, and nulled before an open window is hidden to make way for a new one.
    /// </summary>
    private OnMessageWindowResult OnResult;
    /// <summary>
    /// Last code set by a click handler; HideTweenEnd reads it.
    /// </summary>
    private int resultValue;

    void Awake()
    {
        MessageBox = this;
        // The labels of Button1 and Button2 are cached so Show can rewrite their text; Button3's
        // text is never changed.
        Button1Label = Button1.GetComponentInChildren<UILabel>();
        Button2Label = Button2.GetComponentInChildren<UILabel>();
        gameObject.SetActive(false);
        // Starting at zero scale lets Show's tween grow the window from nothing.
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.localPosition = Vector3.zero;
    }

    void Update()
    {
    }

    /// <summary>
    /// 显示提示面板
    /// </summary>
    /// <param name="tip">提示内容</param>
    /// <param name="type">按钮类型</param>
    /// <param name="result">结果回调</param>
    public void Show(string tip, MessageButtonType type, OnMessageWindowResult result)
    {
        if (isShow)
        {
            OnResult = null;
            Hide();
        }
        AudioManager2.Play("界面弹出");
        OnResult = result;
        // A null or empty tip leaves the previous text in place.
        if (!string.IsNullOrEmpty(tip))
        {
            TipLabel.text = tip;
        }
        // All three buttons are hidden first and each branch turns on only the ones its type uses;
        // the close button stays visible unless the type is default_.
        Button1.gameObject.SetActive(false);
        Button2.gameObject.SetActive(false);
        Button3.gameObject.SetActive(false);
        CloseButton.SetActive(true);

        if (type == MessageButtonType.GoldInadequate)
        {
            Button1Label.text = "出售食材";
            Button2Label.text = "兑换金币";
            Button1.gameObject.SetActive(true);
            Button2.gameObject.SetActive(true);
            if (TitleSprite != null)
            {
                TitleSprite.spriteName = "CS-07";
                TitleSprite.transform.localPosition = new Vector2(0, 210);
            }
        }
        else if (type == MessageButtonType.Ok)
        {
            Button1Label.text = "确定";
            Button1.gameObject.SetActive(true);
            if (TitleSprite != null)
            {
                TitleSprite.spriteName = "CS-08";
                TitleSprite.transform.localPosition = new Vector2(35, 230);
            }
        }
        else if (type == MessageButtonType.OkCancel)
        {
            Button1Label.text = "确定";
            Button1.gameObject.SetActive(true);
            // OkCancel shows Button3 in addition to the confirm button.
            Button3.gameObject.SetActive(true);
            if (TitleSprite != null)
            {
                TitleSprite.spriteName = "CS-08";
                TitleSprite.transform.localPosition = new Vector2(35, 230);
            }
        }
        else if (type == MessageButtonType.default_)
        {
            CloseButton.SetActive(false);
        }
        if (TitleSprite != null)
        {
            // Resizes the title sprite to the native pixel size of the sprite just assigned.
            TitleSprite.MakePixelPerfect();
        }
        Repositioning(type);
        gameObject.SetActive(true);
        iTween.ScaleTo(
            gameObject,
            iTween.Hash("scale", Vector3.one,
                        "time", .3f,
                        "easetype", iTween.EaseType.easeOutBack));

        isShow = true;
    }

    /// <summary>
    /// Button1 sits at y = -13.8 when a second button is shown and at y = -45 when Ok shows it
    /// alone; any other type leaves it where it was.
    /// </summary>
    private void Repositioning(MessageButtonType type)
    {
        if (type == MessageButtonType.GoldInadequate || type == MessageButtonType.OkCancel)
        {
            Button1.gameObject.transform.localPosition = new Vector3(0, -13.8f, 0);
        }
        else if (type == MessageButtonType.Ok)
        {
            Button1.gameObject.transform.localPosition = new Vector3(0, -45, 0);
        }

    }

    /// <summary>
    /// 点击取消按钮
    /// </summary>
    public void CancelButtonClick()
    {
        AudioManager2.Play("执行操作");
        resultValue = 0;
        Hide();
    }

    /// <summary>
    /// 点击出售食材按钮
    /// </summary>
    public void SellButtonClick()
    {
        AudioManager2.Play("执行操作");
        resultValue = 1;
        Hide();
    }

    /// <summary>
    /// 点击兑换金币按钮
    /// </summary>
    public void ConvertButtonClick()
    {
        AudioManager2.Play("执行操作");
        resultValue = 2;
        Hide();
    }

    /// <summary>
    /// 关闭提示面板
    /// </summary>
    private void Hide()
    {
        // isShow is cleared at once, but the object stays active until the 0.3 s tween ends.
        iTween.ScaleTo(
            gameObject,
            iTween.Hash("scale", Vector3.zero,
                        "time", .3f,
                        "easetype", iTween.EaseType.easeInQuart,
                        "oncomplete", "HideTweenEnd"));
        isShow = false;
    }

    private void HideTweenEnd()
    {
        gameObject.SetActive(false);
        // The callback runs after deactivation, so it can open another window; a null callback, as
        // passed for plain notices, is skipped.
        if (OnResult != null)
        {
            OnResult(resultValue);
        }
    }
}
