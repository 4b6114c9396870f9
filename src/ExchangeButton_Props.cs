/*
 * Trades an item for a skill prop. UpdateCurrentRecorder must run before any click: it stores the
 * chosen Props_Recorder and the Exchange_Recorder on the same object, and fills in the price,
 * title, description and image. Exchange grants the skill and deducts the cost. UpdateOriginal
 * refreshes the diamond label and the prop's display.
 */
using UnityEngine;
using Assets.Scrpit.Data.Dynamic;
using Assets.Scrpit.Data;

public class ExchangeButton_Props : ExchangeButton {
  
	public UILabel DiamondLabel;
	public UILabel ButtonLabel;
    public UILabel Title;
    public UILabel jieshao;
    public UISprite datu;

    private Props_Recorder currentProps_Recorder;

    private Exchange_Recorder currentExchange_Recorder;

    void Start()
    {
        DiamondLabel.text = Global.Player.GetDiamond().ToString();
    }

    /// <summary>
    /// This override is empty, so the base class never writes the rate labels or sets
    /// shopItemExchange for this button.
    /// </summary>
    public override void SetParameters(ShopItemExchange item)
    {
    }

    public override void UpdateOriginal()
    {
        DiamondLabel.text = Global.Player.GetDiamond().ToString();
        currentProps_Recorder.UpdateXianyou();
    }
	
	protected override void Exchange()
	{
        int playerFromNum = Global.Player.GetIntData(currentExchange_Recorder.ShopItemExchange.FromShopItemName);
        if (playerFromNum >= currentExchange_Recorder.ShopItemExchange.FromNum)
        {
            // The target name is parsed as an integer skill id, and int.Parse throws if it is not
            // numeric. The skill is granted before the cost is taken.
            Global.Player.SetPlayerData(PlayerDataType.Skill, int.Parse(currentExchange_Recorder.ShopItemExchange.ToShopItemName), currentExchange_Recorder.ShopItemExchange.ToNum, true);
            Global.Player.IntDataIncrement(currentExchange_Recorder.ShopItemExchange.FromShopItemName, -currentExchange_Recorder.ShopItemExchange.FromNum);
        }
        else
        {

        }
	}

    public void UpdateCurrentRecorder(Props_Recorder props_Recorder)
    {
        currentProps_Recorder = props_Recorder;
        // The Exchange_Recorder must be on the same GameObject as the Props_Recorder.
        currentExchange_Recorder = props_Recorder.GetComponent<Exchange_Recorder>();

        ButtonLabel.text = currentExchange_Recorder.ShopItemExchange.FromNum.ToString();
        Title.text = currentProps_Recorder.AbilityInfo.AbilityNameCN;
        jieshao.text = currentProps_Recorder.AbilityInfo.AbilityDetailed;
        datu.spriteName = props_Recorder.icon.spriteName;
    }
}
