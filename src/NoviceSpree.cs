/*
 * Gift-pack purchase panel with two variants chosen by index: 0 uses Props and title Lb-01, and
 * any other value uses Props2 and Lb-06. Show stores the index and fills the labels through Init.
 * BuyBtnClick builds a PaymentObject for that variant and hands it to PaymentScrpitUnicom, which
 * reports back by calling ExchangeCallback on this GameObject by name. On a result of "1" the
 * callback grants hearts, gold and props, records the pack as bought and shows a confirmation; the
 * panel hides whatever the result.
 */
using System;
using UnityEngine;

public class NoviceSpree : MonoBehaviour
{
    public UISprite Title;
    public int[] LifeHeartCount;
    public int[] IOSLifeHeartCount;
    public int[] GoldCount;
    public int[] IOSGoldCount;
    public int[] Price;
    public int[] IOSPrice;
    public PlayerPrefsDataValue[] Props;
    public PlayerPrefsDataValue[] Props2;
    public PlayerPrefsDataValue[] IOSProps;
    public PlayerPrefsDataValue[] IOSProps2;
    public UILabel LifeLabel;
    public UILabel GoldLabel;
    public UILabel PriceLabel;
    public UILabel Prop1CountLabel;
    public UISprite Prop1Icon;
    public UILabel Prop1NameLabel;
    public UILabel Prop2CountLabel;
    public UISprite Prop2Icon;
    public UILabel Prop2NameLabel;

    /// <summary>
    /// Picks both the element of the per-variant count arrays and which props array is used, so it
    /// must be a valid index into LifeHeartCount, GoldCount and Price.
    /// </summary>
    private int currentIndex;
    private int[] currentGoldCount;
    private int[] currentPrice;
    private int[] currentLifeHeartCount;
    private PlayerPrefsDataValue[] currentProps;
    private PlayerPrefsDataValue[] currentProps2;

    private void Init()
    {
        currentGoldCount = GoldCount;
        currentPrice = Price;
        currentLifeHeartCount = LifeHeartCount;
        currentProps = Props;
        currentProps2 = Props2;
        // The count arrays hold one entry per variant, while props come from a whole array per
        // variant.
        LifeLabel.text = currentLifeHeartCount[currentIndex] + "个";
        GoldLabel.text = currentGoldCount[currentIndex] + "金币";
        PlayerPrefsDataValue[] current;
        if (currentIndex == 0)
		{            
			Title.spriteName = "Lb-01";
			current = currentProps;
		}
		else
		{
			Title.spriteName = "Lb-06";
			current = currentProps2;
		}
        // Only the first two entries of the chosen props array are displayed, so it needs at least
        // two.
        Prop1CountLabel.text = current[0].Quantity + "个";     
        Prop2CountLabel.text = current[1].Quantity + "个";
        AbilityInfo info = Global.DB.GetAbilityInfoById(current[0].KeyId);
        // An unknown ability ID leaves that prop's icon and name as they were.
        if (info != null)
        {
            Prop1Icon.spriteName = info.AbilityIconName;
            Prop1NameLabel.text = info.AbilityNameCN;
        }
        info = Global.DB.GetAbilityInfoById(current[1].KeyId);
        if (info != null)
        {
            Prop2Icon.spriteName = info.AbilityIconName;
            Prop2NameLabel.text = info.AbilityNameCN;
        }
        PriceLabel.text = currentPrice[currentIndex].ToString();
    }

    public void Show(int index)
    {
        currentIndex = index;
        Init();
        // The tween ignores time scale, so it still plays when the time scale is 0.
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        iTween.ScaleTo(
        gameObject,
        iTween.Hash("scale", Vector3.one,
            "ignoretimescale", true,
                    "time", .3f,
					"delay", .1f,
                    "easetype", iTween.EaseType.easeOutBack));
    }

    public void BuyBtnClick()
    {
        PaymentObject payObject = new PaymentObject();
        if (currentIndex == 0)
        {
            // Payment codes differ by variant; the rest of the request is shared.
            payObject.AndroidNumber = "001";
            payObject.PayCode = "PAY_CODE_PLACEHOLDER_1";
            payObject.CDMAIAP = "CDMA_IAP_PLACEHOLDER_1";
        }
        else
        {
            payObject.AndroidNumber = "006";
            payObject.PayCode = "PAY_CODE_PLACEHOLDER_2";
            payObject.CDMAIAP = "CDMA_IAP_PLACEHOLDER_2";
        }

        // The result is sent back by this GameObject's name and the method name ExchangeCallback.
        payObject.ExchangeCallbackGameObject = gameObject.name;
        payObject.ExchangeCallback = "ExchangeCallback";
        PaymentScrpitUnicom.Instance.Pay(payObject);
    }

    protected void ExchangeCallback(string results)
    {
        // Only the exact string "1" counts as success; any other value, null included, is a
        // failure.
        Boolean success = results == "1" ? true : false;
        if (success)
        {
            //加血
            LifeSystemInfo info = Global.Player.GetLifeInfo();
            if (info != null)
            {
                // Hearts are added and capped at MaxLifeCount: with 4 current, 5 bought and a
                // maximum of 5, the stored count is 5.
                info.lifeCount += currentLifeHeartCount[currentIndex];
                if (info.lifeCount > info.MaxLifeCount)
                {
                    info.lifeCount = info.MaxLifeCount;
                }
                Global.Player.SetLifeInfo(info);
            }
            // 金币
            Global.Player.SetPlayerGold(currentGoldCount[currentIndex]);
            PlayerPrefsDataValue[] temp;
            if (currentIndex == 0)
            {
                temp = currentProps;
            }
            else
            {
                temp = currentProps2;
            }
            // 道具
            foreach (var item in temp)
            {
                // Every entry of the variant's props array is granted, not only the two shown on
                // the panel.
                Global.Player.SetPlayerData(PlayerDataType.Skill, item.KeyId, item.Quantity, true);
            }
            MessageWindow.MessageBox.Show("购买成功！", MessageButtonType.Ok, null);

            // Index 0 marks the novice pack as bought, and any other index the preferential pack.
            if (currentIndex == 0)
            {
                Global.Player.SetIsBuyNoviceSpree(true);
            }
            else
            {
                Global.Player.SetIsBuyPreferentialSpree(true);
            }
        }
        else
        {
            MessageWindow.MessageBox.Show("购买失败！", MessageButtonType.Ok, null);
        }
        // Hides after either outcome; the message window has already been opened.
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
           
}
