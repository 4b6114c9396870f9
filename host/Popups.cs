// The shared pop-ups of the map and battle scenes: the message box, the toast and the held-item tip.
using UnityEngine;

/// <summary>
/// Builds the three shared pop-ups under the given UI root and hands each widget to the script
/// field that drives it. The message box gets a tip label, a title sprite and four buttons made
/// through BoxButton. MessageTip gets an anchor, a mask sprite and a label, and TipPanel a label
/// and an empty icon sprite.
/// </summary>
public static class Popups
{
    public static void Build(Transform ui)
    {
        MessageWindow box = Parts.Add<MessageWindow>(ui, "MessageWindow");
        box.TipLabel = Parts.Label(box.transform, "TipLabel", "");
        box.TitleSprite = Parts.Sprite(box.transform, "Title", "CS-08");
        box.Button1 = BoxButton(box, "Button1", box.SellButtonClick, "确定");
        box.Button2 = BoxButton(box, "Button2", box.ConvertButtonClick, "兑换金币");
        box.Button3 = BoxButton(box, "Button3", box.CancelButtonClick, "取消");
        // The close button reuses the cancel handler and has no label because its text is null;
        // the window keeps only its GameObject.
        box.CloseButton = BoxButton(box, "CloseButton", box.CancelButtonClick, null).gameObject;

        MessageTip tip = Parts.Add<MessageTip>(ui, "MessageTip");
        tip.gameObject.AddComponent<UIAnchor>();
        Parts.Sprite(tip.transform, "Mask", "mask");
        tip.TipLabel = Parts.Label(tip.transform, "TipLabel", "");

        TipPanel held = Parts.Add<TipPanel>(ui, "TipPanel");
        held.TipLabel = Parts.Label(held.transform, "TipLabel", "");
        held.TipSprite = Parts.Sprite(held.transform, "TipSprite", "");
    }

    /// <summary>
    /// Wraps a MessageWindow method in an EventDelegate for the button's click and adds a child
    /// "Label" only when text is given.
    /// </summary>
    static UIButton BoxButton(MessageWindow box, string name, EventDelegate.Callback click, string text)
    {
        UIButton button = Parts.Button(box.transform, name, new EventDelegate(click));
        if (text != null) Parts.Label(button.transform, "Label", text);
        return button;
    }
}
