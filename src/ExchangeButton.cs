/*
 * Shows an exchange rate and how many of the source and target items the player holds. A click
 * plays a sound and runs Exchange, which trades FromNum of the source item for ToNum of the target
 * item. The click then refreshes the held counts on every ExchangeButton in the scene. Subclasses
 * override SetParameters, UpdateOriginal, Exchange and ExchangeCallback to change this flow.
 */
using UnityEngine;
using System.Collections;
using Assets.Scrpit.Data.Dynamic;
using Assets.Scrpit.Data;
using static MessageWindow;

public class ExchangeButton : MonoBehaviour {

	public UILabel Rate_FromNumLabel;
	public UILabel Rate_ToNumLabel;
	
	public UILabel original_FromNumLabel;
	public UILabel original_ToNumLabel;

	public int ShopItemExchangeId;
	/// <summary>
	/// Set only by SetParameters; the base UpdateOriginal and Exchange read it, so they need
	/// SetParameters to have run first.
	/// </summary>
	protected ShopItemExchange shopItemExchange;
	
	virtual public void SetParameters(ShopItemExchange item)
	{
		shopItemExchange=item;
		Rate_FromNumLabel.text=item.FromNum.ToString();
		Rate_ToNumLabel.text=item.ToNum.ToString();

        UpdateOriginal();
	}

    public virtual void UpdateOriginal()
    {
        if (original_FromNumLabel != null)
        {
            original_FromNumLabel.text = Global.Player.GetIntData(shopItemExchange.FromShopItemName).ToString();
        }

        if (original_ToNumLabel != null)
        {
            original_ToNumLabel.text = Global.Player.GetIntData(shopItemExchange.ToShopItemName).ToString();
        }

    }

    private IEnumerator UpdateAllOriginal()
    {
        // Searches the whole scene, so counts shown on other panels stay current after a trade.
        ExchangeButton[] exchangeButtons = GameObject.FindObjectsOfType<ExchangeButton>();
        foreach(ExchangeButton b in exchangeButtons)
        {
            b.UpdateOriginal();
        }

        yield return new WaitForEndOfFrame();
    }
	
	protected virtual void Exchange()
	{

		int playerFromNum=Global.Player.GetIntData(shopItemExchange.FromShopItemName);
		// For example, holding 5 with FromNum 3 leaves 2 and adds ToNum; holding 2 changes
		// nothing.
		if (playerFromNum>=shopItemExchange.FromNum)
		{
			Global.Player.IntDataIncrement(shopItemExchange.FromShopItemName, -shopItemExchange.FromNum);
			Global.Player.IntDataIncrement(shopItemExchange.ToShopItemName, shopItemExchange.ToNum);
		}
		else
		{

		}

		
	}

	protected void OnClick()
    {
        AudioManager2.Play("执行操作");
		Exchange();
        StartCoroutine(UpdateAllOriginal());
	}
	protected virtual void ExchangeCallback(string results)
	{
		
	}
	
}
