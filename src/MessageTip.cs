/*
 * Shows a single transient tip banner that scales in from zero, can scroll its label, and hides
 * itself when a timer runs out; other code reaches it through the static Tip set in Awake. Show
 * sets the label text, colour, outline, anchor side and background mask, picks a showing time,
 * then starts a 0.3 s scale tween whose completion calls ShowTweenEnd to begin any scroll. While
 * isShow holds, Update adds frame time to increment and calls Hide once it passes showTime.
 * Calling Show while a tip is still visible hides the old one before applying the new content.
 */
using System;
using UnityEngine;

public class MessageTip : MonoBehaviour
{
    /// <summary>
    /// 文字的位置
    /// </summary>
    public enum Location
    {
        Top = 0,
        Center,
        Bottom
    }
    /// <summary>
    /// Tip Instance
    /// </summary>
    public static MessageTip Tip = null;
    public UILabel TipLabel;
    /// <summary>
    /// 默认文本颜色
    /// </summary>
    public Color DefaultTextColor = new Color32(254, 241, 201, 255);
    /// <summary>
    /// 默认背景颜色
    /// </summary>
    public Color DefaultBgColor = new Color32(1, 1, 1, 180);
    /// <summary>
    /// 是否正在显示
    /// </summary>
    private bool isShow;
    /// <summary>
    /// Background sprite taken from the child named Mask; Show tints it and turns it on or off with
    /// isBack.
    /// </summary>
    private UISprite maskBG;
    /// <summary>
    /// 显示时间
    /// </summary>
    private float showTime;
    /// <summary>
    /// 时间递增变量
    /// </summary>
    private float increment;

    void Awake()
    {
        Tip = this;
        // Requires a child named Mask that carries a UISprite.
        maskBG = gameObject.transform.FindChild("Mask").GetComponent<UISprite>();
        // Starts hidden; Show reactivates it.
        gameObject.SetActive(false);
    }

    void Update()
    {
        // 检测计时器
        if (isShow)
        {
            increment += Time.deltaTime;

            // Example: a non-scrolling tip sets showTime to 3, so it is hidden on the first frame
            // where the summed deltaTime passes 3 s.
            if (increment > showTime)
            {
                increment = 0;
                isShow = false;
                Hide();
            }
        }
        else
        {
            // Keeps the counter at zero while hidden, so the next Show times from zero.
            increment = 0;
        }
    }

    /// <summary>
    /// 显示小贴士
    /// </summary>
    /// <param name="location">位置</param>
    /// <param name="tip">提示内容</param>
    public void Show(string tip, Color textColor, Color bgClolr, Location location = Location.Center, bool isBack = true, bool isScrollText = false, bool isOutline = false)
    {
        // A tip still on screen is cut off: its scale tween is removed and it is hidden before the
        // new content goes in.
        if (isShow)
        {
            Destroy(gameObject.GetComponent<iTween>());
            isShow = false;
            Hide();
        }
        // A null or empty tip keeps the label's previous text.
        if (!string.IsNullOrEmpty(tip))
        {
            TipLabel.text = tip;
        }

        TipLabel.color = textColor;

        if (isOutline)
        {
            TipLabel.effectStyle = UILabel.Effect.Outline;
            TipLabel.effectColor = Color.white;
            TipLabel.effectDistance = new Vector2(2, 2);
        }
        else
        {
            TipLabel.effectStyle = UILabel.Effect.None;
        }

        // Scrolling text starts at x = 640 and gets 6 s, matching the 6 s move to -640 in
        // ShowTweenEnd; static text is centred at x = 0 and gets 3 s.
        if (isScrollText)
        {
            TipLabel.transform.localPosition = new Vector3(640, TipLabel.transform.localPosition.y);
            showTime = 6f;
        }
        else
        {
            TipLabel.transform.localPosition = new Vector3(0, TipLabel.transform.localPosition.y);
            showTime = 3f;
        }

        // Anchor offset as a fraction of the container, used for Top and Bottom: negative for Top
        // to move down from the top edge, positive for Bottom to move up.
        float y = 0.12f;

        UIAnchor anchor = gameObject.GetComponent<UIAnchor>();

        if (location == Location.Top)
        {
            anchor.side = UIAnchor.Side.Top;
            anchor.relativeOffset = new Vector2(0, -y);
        }
        else if (location == Location.Bottom)
        {
            anchor.side = UIAnchor.Side.Bottom;
            anchor.relativeOffset = new Vector2(0, y);
        }
        else
        {
            anchor.side = UIAnchor.Side.Center;
            anchor.relativeOffset = new Vector2(0, 0);
        }

        maskBG.color = bgClolr;
        maskBG.gameObject.SetActive(isBack);
        // Scale is reset to zero before activating so the tween grows the tip from nothing.
        gameObject.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        // The completion callback receives isScrollText as its parameter.
        iTween.ScaleTo(
            gameObject,
            iTween.Hash("scale", Vector3.one,
                        "time", .3f,
                        "easetype", iTween.EaseType.easeOutBack,
                        "oncomplete", "ShowTweenEnd", "oncompleteparams", isScrollText));

        isShow = true;
    }

    /// <summary>
    /// 显示动画结束 回调
    /// </summary>
    private void ShowTweenEnd(Boolean isScroll)
    {
        if (isScroll)
        {
            // Moves the label in local space at constant speed from x = 640 to -640 over 6 s.
            iTween.MoveTo(TipLabel.gameObject,
                iTween.Hash("x", -640,
                            "time", 6f,
                            "easetype", iTween.EaseType.linear,
                            "islocal", true));
        }
    }
    /// <summary>
    /// 关闭小贴士
    /// </summary>
    private void Hide()
    {
        // Clears the timer state, removes the label's iTween component and deactivates the object,
        // which also stops Update until the next Show.
        isShow = false;
        increment = 0;
        var tween = TipLabel.gameObject.GetComponent<iTween>();
        Destroy(tween);
        gameObject.SetActive(false);
    }
}
