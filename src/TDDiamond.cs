/*
 * Runs a three-page diamond shop panel. Show scales the panel in, enables swipe input and pauses
 * the game, remembering whether it was already paused so Hide resumes only a pause it caused. A
 * swipe or an arrow button moves the page dot and flies the price and diamond labels out and back
 * in with new text. maskBox stays active until a return tween ends. Buy sends a payment for the
 * current page, and ExchangeCallback adds that page's diamonds on success.
 */
using UnityEngine;

public class TDDiamond : MonoBehaviour 
{
    /// <summary>
    /// This is set in Start, so the static Show works only after this object's Start has run.
    /// </summary>
    private static TDDiamond Instance;

    public Transform dot1;
    public Transform dot2;
    public Transform dot3;

    public GameObject dot;

    public GameObject diamondSprite;

    public GameObject RMBsprite;

    public UILabel RMBlabel;

    public UILabel diamondLabel;

    private Vector3 lasetMousePos;

    public Transform leftX;

    public Transform rightX;

    public GameObject maskBox;

    private bool isPause;

    void Start()
    {
        Instance = this;
        // Disabled and at zero scale, the panel stays hidden and reads no swipes until Show.
        this.enabled = false;
        transform.localScale = new Vector3(0f, 0f, 0f);
    }

    private int currentPage = 1;

    void Update()
    {
        if (!enabled)
            return;
        if (Input.GetMouseButtonDown(0))
            lasetMousePos = Input.mousePosition;
        if (Input.GetMouseButtonUp(0))
        {
            float deltaX = Input.mousePosition.x - lasetMousePos.x;
            ContentMove(deltaX);
        }
    }

    private void ContentMove(float mouseX)
    {
        string text = string.Empty;
        // More than 25 pixels to the right steps back a page; more than 25 to the left steps
        // forward. Pages stop at 1 and 3, so a swipe past either end does nothing. For example, on
        // page 1 a 40-pixel left swipe moves the dot to dot2, sets the labels to 10元 and 120, and
        // makes currentPage 2.
        if (mouseX > 25)
        {
            switch (currentPage)
            {
                case 2:
                    maskBox.SetActive(true);
                    iTween.MoveTo(dot, iTween.Hash("name", "moveTodot1", "position", dot1, "time", 0.2f));
                    text = "6元";
                    FlyToRight(text, RMBsprite, RMBlabel);
                    FlyToRight("60", diamondSprite, diamondLabel);
                    currentPage = 1;
                    break;
                case 3:
                    maskBox.SetActive(true);
                    iTween.MoveTo(dot, iTween.Hash("name", "moveTodot2", "position", dot2, "time", 0.2f));
                    text = "10元";
                    FlyToRight(text, RMBsprite, RMBlabel);
                    FlyToRight("120", diamondSprite, diamondLabel);
                    currentPage = 2;
                    break;
            }
        }
        else if (mouseX < -25)
        {
            switch (currentPage)
            {
                case 1:
                    maskBox.SetActive(true);
                    iTween.MoveTo(dot, iTween.Hash("name", "moveTodot2", "position", dot2, "time", 0.2f));
                    text = "10元";
                    FlyToLeft(text, RMBsprite, RMBlabel);
                    FlyToLeft("120", diamondSprite, diamondLabel);
                    currentPage = 2;
                    break;
                case 2:
                    maskBox.SetActive(true);
                    iTween.MoveTo(dot, iTween.Hash("name", "moveTodot3", "position", dot3, "time", 0.2f));
                      text = "20元";
                      FlyToLeft(text, RMBsprite, RMBlabel);
                    FlyToLeft("300", diamondSprite, diamondLabel);
                    currentPage = 3;
                    break;
            }
        }
    }

    public void RightCilck()
    {
        // -30 passes the -25 threshold, so this acts as a left swipe and goes to the next page.
        ContentMove(-30f);
    }

    public void LeftCilck()
    {
        // 30 passes the 25 threshold, so this acts as a right swipe and goes to the previous page.
        ContentMove(30f);
    }

    public static void Show()
    {
        Instance.enabled = true;
        if (GameControl.IsPause())
        {
            Instance.isPause = true;
        }
        else
        {
            Instance.isPause = false;
        }
        // The game is paused even if it already was; isPause keeps that earlier state for Hide.
        GameControl.GameParuse();
        iTween.ScaleTo(Instance.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f, "easetype", "easeOutBack"));
    }

    public void Hide()
    {
        this.enabled = false;
        if (!isPause)
        {
            GameControl.GameResume();
        }
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.2f, "easetype", "easeInBack"));
    }

   private void FlyToRight(string text, GameObject obj, UILabel label)
    {
        // The start position rides along in the parameters so FlayToRightEnd can bring the object
        // back after jumping it to the far side.
        iTween.MoveTo(obj, iTween.Hash("position", rightX, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "FlayToRightEnd", "oncompleteparams", new  object[] { obj.transform.position, obj,text,label}));
    }

   public void FlayToRightEnd(object[] parameters)
   {
       // Parameters come in as start position, object, text, label, in the order FlyToRight packed
       // them.
       GameObject obj = (GameObject)parameters[1];
       obj.transform.position = leftX.position;

       UILabel label = (UILabel)parameters[3];
       label.text = parameters[2].ToString();

       iTween.MoveTo(obj, iTween.Hash("position", (Vector3)parameters[0], "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "iTend"));
   }

   private void FlyToLeft(string text,GameObject obj, UILabel label)
   {
       iTween.MoveTo(obj, iTween.Hash("position", leftX, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "FlayToLeftEnd", "oncompleteparams", new  object[] { obj.transform.position, obj, text, label }));
   }

   public void FlayToLeftEnd(object[] parameters)
   {
       GameObject obj = (GameObject)parameters[1];
       obj.transform.position = rightX.position;

       UILabel label = (UILabel)parameters[3];
       label.text = parameters[2].ToString();

       iTween.MoveTo(obj, iTween.Hash("position", (Vector3)parameters[0], "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "iTend"));
   }

   public void iTend()
   {
       // Drops the mask raised when a page change began.
       maskBox.SetActive(false);
   }


   public void Buy()
   {
       PaymentObject payment = new PaymentObject();
       // The payment codes follow currentPage at the moment of purchase.
       switch (currentPage)
       {
           case 1:
               payment.AndroidNumber = "002";
               payment.PayCode = "<PAY_CODE_1>";
               payment.CDMAIAP = "<CDMA_IAP_1>";
               break;
           case 2:
               payment.AndroidNumber = "004";
               payment.PayCode = "<PAY_CODE_2>";
               payment.CDMAIAP = "<CDMA_IAP_2>";
               break;
           case 3:
               payment.AndroidNumber = "005";
               payment.PayCode = "<PAY_CODE_3>";
               payment.CDMAIAP = "<CDMA_IAP_3>";
               break;
       }
       // The result is routed by name: this object's name and the callback method name given here.
       payment.ExchangeCallbackGameObject = gameObject.name;
       payment.ExchangeCallback = "ExchangeCallback";
       PaymentScrpitUnicom.Instance.Pay(payment);
   }

   protected void ExchangeCallback(string results)
   {
       // Only the exact string "1" counts as success.
       bool success = results == "1";
       if (success)
       {
           int valueCount = 0;
           // The amount follows currentPage when the callback arrives: 60, 120 or 300, as the
           // labels show.
           switch (currentPage)
           {
               case 1:
                   valueCount = 60;
                   break;
               case 2:
                   valueCount = 120;
                   break;
               case 3:
                   valueCount = 300;
                   break;
           }
           MessageWindow.MessageBox.Show("购买成功！", MessageButtonType.Ok, null);
           Global.Player.SetDiamond(valueCount);
           UINGUI.instance.UpdateUIDiamondLabel();
       }
       else
       {
           MessageWindow.MessageBox.Show("购买失败！", MessageButtonType.Ok, null);
       }
   }
}
