/*
 * Runs one material slot on the cooking panel. Its buy button buys one unit when gold allows,
 * updates the slot's "required/held" label and hides the button once enough is held. It then has
 * the panel re-check whether cooking can start. With too little gold, a message box offers the
 * backpack or the shop instead.
 */
using UnityEngine;

/// <summary>
/// 食材界面上食材元素脚本
/// </summary>
public class FoodMaterialContentItem : MonoBehaviour {

	/// <summary>
	/// 食材
	/// </summary>
	[HideInInspector]
	public MaterialInfo material;

	/// <summary>
	/// 数量
	/// </summary>
	[HideInInspector]
	public int Quantity;

	public FoodCookingPanel CookPanel;

	public UIButton BuyButton;

	//购买食材的价格显示
	public GameObject Price;

	private bool isBuy;

	void Start () {
		EventDelegate.Add (BuyButton.onClick, BuyBtnClick);
	}

	/// <summary>
	/// 购买食材
	/// </summary>
	private void BuyBtnClick(){
		if (Global.Player.GetPlayerGold () < material.Price) {
			isBuy = false;
		} else {
			isBuy = true;
		}
		if (isBuy) {
			BuyMaterial();
		} else {
			// A positive result goes to GoldInsufficient, where 1 opens the backpack and other
			// values open the shop.
			MessageWindow.MessageBox.Show ("金币不够，您可以出售食材或用钻石兑换金币。", MessageButtonType.GoldInadequate, result => 
			{
				if (result > 0)
				{
					CookPanel.GoldInsufficient(result);
				}
			});
		}
	}

	private void BuyMaterial(){
		int Price = material.Price;
		int materialId = material.MaterialId;
		Global.Player.SetPlayerData (PlayerDataType.Material, materialId, 1, true);
		Global.Player.SetPlayerGold (-Price);
		CookPanel.UpdatePlayerResource();
		UILabel label = transform.FindChild("count").GetComponent<UILabel>();
		// The held count after the slash rises by one, so "3/2" becomes "3/3" and the buy button
		// and price are hidden.
		int heldQuantity = int.Parse(label.text.Substring(label.text.IndexOf("/") + 1));
		label.text = Quantity.ToString() + "/" + (heldQuantity + 1);
		if (heldQuantity + 1 >= Quantity) {
			BuyButton.gameObject.SetActive (false);
			this.Price.gameObject.SetActive(false);
		}
		CookPanel.UpdateMaterialBuy();
		CookPanel.GoldIconTweenBegin();
		FoodCookingPanel.OnBuyMaterial();
		AudioManager2.Play("金币减少");
	}
}
