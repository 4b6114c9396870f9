/*
 * Shows a popup offering the next locked seed land above the current build point, priced from the
 * database entry whose ID is one past the number of unlocked lands. Calling Show while it is open
 * hides it instead. OnBuyClick either spends diamonds, unlocks the platform, spawns an effect and
 * records the unlock, or opens the diamond panel; both paths hide the panel and clear the build
 * point.
 */
using System;
using System.Collections.Generic;


using System.Linq;
using UnityEngine;

public class SeedLandBuyPanel : MonoBehaviour {
    public UILabel DiamondQuantityLabel;
    public UISprite Mask; 
    public GameObject UnLockEffect;
    [HideInInspector]
    public bool isOn;
    private SeedLandInfo currentBuyLandInfo;
    private PlatformTD currentBuyTD;
    private List<SeedLandInfo> SeedLandInfoList;
    public void Show(PlatformTD td) {

        if (isOn)
        {
            Hide();
            return;
        }
        if (SeedLandInfoList==null)
        {
            SeedLandInfoList = Global.DB.GetAllSeedLandInfo();
        }
        if (SeedLandInfoList==null)
        {
            return;
        }    

        List<PlayerPrefsDataValue> list = Global.Player.GetPlayerDataByType(PlayerDataType.LandUnLock);
        // Entries with Quantity 1 count as unlocked; with 2 unlocked, the entry with ID 3 sets the
        // price.
        int unlockLandCount=list.Count(item=>item.Quantity==1);
        // With no matching entry, Show returns without opening the panel.
        SeedLandInfo sli = SeedLandInfoList.FirstOrDefault(sl => sl.ID == unlockLandCount + 1);
        if (sli != null)
        {
            currentBuyTD = td;
            currentBuyLandInfo = sli;
            // Lacking diamonds only changes the visuals here; OnBuyClick checks the balance again.
            if (Global.Player.GetDiamond() < sli.UnlockDiamondQuantity)
            {
                DiamondQuantityLabel.color = Color.red;
                Mask.gameObject.SetActive(true);
            }
            else
            {
                DiamondQuantityLabel.color = Color.white;
                Mask.gameObject.SetActive(false);
            }
            DiamondQuantityLabel.text = sli.UnlockDiamondQuantity.ToString();

            BuildableInfo buildInfo = BuildManager.GetBuildInfo();
           
            // The build position goes from the main camera's world space to screen space, then
            // into the UI camera's world space.
            Vector3 pos = Camera.main.WorldToScreenPoint(buildInfo.position);
            Vector3 target = UICamera.mainCamera.ScreenToWorldPoint(pos);
            gameObject.transform.position = target;
            // Lifts the panel 100 local units above the build point.
            gameObject.transform.localPosition = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + 100f);
            gameObject.SetActive(true);
            isOn = true;
        }
       
    }
    public void OnBuyClick() {
        if (Global.Player.GetDiamond() >= currentBuyLandInfo.UnlockDiamondQuantity)
        {
            currentBuyTD.IsUnLock = true;
            currentBuyTD.LandUnLock();
            //unLock 
            GameObject unLock = Instantiate(UnLockEffect) as GameObject;
            unLock.transform.parent = currentBuyTD.transform;
            unLock.transform.localPosition = Vector3.zero;
            // The price is passed as a negative amount.
            Global.Player.SetDiamond(-currentBuyLandInfo.UnlockDiamondQuantity);
            Global.Player.SetPlayerData(PlayerDataType.LandUnLock, currentBuyTD.LandId, 1, false);
            Hide();
            BuildManager.ClearBuildPoint();
        }
        else {
            Hide();
            BuildManager.ClearBuildPoint();
            TDDiamond.Show();
        }
    }

    public void Hide() {
        if (isOn) {
            isOn = false;
        }
        // Clearing these means OnBuyClick needs a fresh Show before it runs again.
        currentBuyTD = null;
        currentBuyLandInfo = null;
        gameObject.SetActive(false);
    }
}
