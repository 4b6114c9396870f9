/*
 * Starts a payment for the exchange on PageDot's current page and credits items when the result
 * comes back. Exchange passes the pay codes, this GameObject's name and the callback method's
 * name, so the payment side can message back. Items are credited in two places: ExchangeCallback,
 * when the result is "1", and AddtoinIAP, which looks the recorder up by identifier. On the first
 * recharge with a preferential id, both grant the preferential reward instead of the regular one,
 * set the flag and rebuild PageDot. Otherwise they grant the regular ToNum. Both then refresh the
 * diamond label.
 */
using UnityEngine;
using Assets.Scrpit.Data.Dynamic;
using Assets.Scrpit.Data;
using static MessageWindow;

public class ExchangeButton_Recharge : ExchangeButton {

	public UILabel DiamondLabel;
	public PageDot pageDot;

	void Start()
	{
		DiamondLabel.text = Global.Player.GetDiamond().ToString();
	}

	public override void SetParameters(ShopItemExchange item)
	{
	}

	public override void UpdateOriginal()
	{
        DiamondLabel.text = Global.Player.GetDiamond().ToString();
    }
	
	protected override void Exchange()
	{
		
		Exchange_Recorder er = pageDot.GetCurrentExchangeRecorder();
		
		
		Debug.Log("AndroidNumber: "+ er.ShopItemExchange.AndroidNumber);
		PaymentObject po = new PaymentObject ();
		po.AndroidNumber = er.ShopItemExchange.AndroidNumber;
		po.PayCode = er.ShopItemExchange.PayCode;
        po.CDMAIAP = er.ShopItemExchange.CDMAIAP;
        // The callback is found by object name and method name, so renaming either breaks it.
        po.ExchangeCallbackGameObject = this.gameObject.name;
		po.ExchangeCallback = "ExchangeCallback";
		
		PaymentScrpitUnicom.Instance.Pay (po);
		
	}
	
	
	public void AddtoinIAP(string identifier)
	{
		Exchange_Recorder er = pageDot.FindRecorderByIdentifier(identifier);
		
		// For example, a first purchase with preferential id 5 grants only the preferential ToNum;
		// later purchases grant the regular ToNum.
		if (!Global.Player.GetIsFirstRecharge()&&er.ShopItemExchange_PreferentialId>0)
		{
			Global.Player.IntDataIncrement(er.ShopItemExchange_Preferential.ToShopItemName,
			                               er.ShopItemExchange_Preferential.ToNum);
			
			Global.Player.SetIsFirstRecharge(true);
			
			pageDot.InitExsItem();		
			pageDot.ChangeLabelText();		
		}
		else
		{
			Global.Player.IntDataIncrement(er.ShopItemExchange.ToShopItemName,
			                               er.ShopItemExchange.ToNum);
		}

		
		UpdateOriginal();
		
	}
	
	protected override void ExchangeCallback(string results)
	{
		
		// Any result other than exactly "1" counts as a failure.
		bool isSucccess = results=="1"? true:false;
		if (isSucccess)
		{
			// The recorder is read again when the callback arrives; it is not kept from Exchange.
			Exchange_Recorder er = pageDot.GetCurrentExchangeRecorder();
			
			if (!Global.Player.GetIsFirstRecharge()&&er.ShopItemExchange_PreferentialId>0)
			{
				Global.Player.IntDataIncrement(er.ShopItemExchange_Preferential.ToShopItemName,
				                               er.ShopItemExchange_Preferential.ToNum);
				
				Global.Player.SetIsFirstRecharge(true);
				
				pageDot.InitExsItem();
				pageDot.ChangeLabelText();
			}
			else
			{
				Global.Player.IntDataIncrement(er.ShopItemExchange.ToShopItemName,
				                               er.ShopItemExchange.ToNum);
			}

			
			MessageBox.Show("购买成功！",MessageButtonType.Ok,null);
			UpdateOriginal();
		}
		else
		{
			MessageBox.Show("购买失败！",MessageButtonType.Ok,null);
			
		}
	}
}
