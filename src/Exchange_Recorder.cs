/*
 * Holds ids set in the inspector; Exchange.ShowOnScreen fills the matching regular and
 * preferential records.
 */
using UnityEngine;
using Assets.Scrpit.Data.Dynamic;





public class Exchange_Recorder : MonoBehaviour {


	public int ShopItemExchangeId;
	public int ShopItemExchange_PreferentialId;
	[HideInInspector]
	public ShopItemExchange ShopItemExchange;
	public ShopItemExchange ShopItemExchange_Preferential;
	
	
}
