/*
 * Loads the exchange list from the database in a coroutine, then binds it to this object's child
 * components once. The list is a static field, so it is shared by every Exchange instance. Update
 * starts ShowOnScreen on the first frame after loading finishes. ShowOnScreen matches list entries
 * by id to ExchangeButton and Exchange_Recorder children, refreshes the PageDot labels, and
 * attaches ability info to Props_Recorder children.
 */
using UnityEngine;
using System.Collections;
using Assets.Scrpit.Data.Dynamic;
using System.Collections.Generic;
using Assets.Scrpit.Data;


public class Exchange : MonoBehaviour {

	
	void Start () {
		StartCoroutine(LoadShopItemExchanges());
	}

	static List<ShopItemExchange> ShopItemExchanges;
	bool LoadFinished;
	bool ShowOnScreenFinished;

	IEnumerator LoadShopItemExchanges()
	{
		ShopItemExchanges = Global.DB.GetExchangeList();
		yield return new WaitForEndOfFrame ();
        LoadFinished = true;
	}
	void Update()
	{
		if (LoadFinished && !ShowOnScreenFinished) 
        {
            // The flag is set before the coroutine starts, so later frames never start
            // ShowOnScreen a second time.
            ShowOnScreenFinished = true;
            StartCoroutine(ShowOnScreen());
        }
	}

	
	public IEnumerator ShowOnScreen()
	{
		ExchangeButton[]  buttons = gameObject.GetComponentsInChildren<ExchangeButton>();
		foreach(ExchangeButton b in buttons)
		{
            ShopItemExchanges.ForEach(s =>
            {
                if (s.ShopItemExchangeId == b.ShopItemExchangeId)
                {
                    b.SetParameters(s);
                }
            });
		}
		
		Exchange_Recorder[]  exchange_Recorders = gameObject.GetComponentsInChildren<Exchange_Recorder>();
		bool IsFirstRecharge=Global.Player.GetIsFirstRecharge();
		foreach(Exchange_Recorder e in exchange_Recorders)
		{
			
			ShopItemExchanges.ForEach(s =>
			                          {
				if (s.ShopItemExchangeId == e.ShopItemExchangeId)
				{
					e.ShopItemExchange= s;
				}
				
				
				// A preferential record is attached only while the first-recharge flag is false
				// and the id is nonzero; the same entry can fill both fields.
				if (!IsFirstRecharge&&
				    e.ShopItemExchange_PreferentialId!=0
				    &&s.ShopItemExchangeId == e.ShopItemExchange_PreferentialId)
				{
					e.ShopItemExchange_Preferential=s;
				}
				
			});
		}
		
		
		PageDot pager= gameObject.GetComponentInChildren<PageDot>();
		pager.ChangeLabelText();



        List<AbilityInfo> abilityInfos = Global.DB.GetAllAbilityInfo();
        Props_Recorder[] propsInit = gameObject.GetComponentsInChildren<Props_Recorder>();
        for (int i = 0; i < propsInit.Length;i++ )
        {
            Props_Recorder p = propsInit[i];
            abilityInfos.ForEach(a =>
            {
                if (a.AbilityInfoId == p.PropsId)
                {
                    p.AbilityInfo = a;
                    p.UpdateXianyou();
                }
            });

            // The first Props_Recorder in child order is selected by default.
            if (i == 0)
                p.Select();
        }
		
		yield return new WaitForEndOfFrame ();
	}
}
