/*
 * Drives a roadblock node on the level-select map. It is a child of a LevelSelect whose levelID
 * keys its saved record. A roadblock with a cook panel (lcp) opens that panel when clicked, but
 * only for the player's newest level and only while the player lacks the food it asks for. A
 * roadblock with a reward window (rdw) grants its reward when shown and saves a record. On Start,
 * a saved record switches the node to its completed look, and IsCookFood reports whether the
 * required food is in stock.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// 路障脚本，按照关卡派脆脆设置。创建相应关卡节点和能派脆脆经验值数值相应。
/// </summary>
public class Roadblock : MonoBehaviour {

    public Transform headPos;

    public LevelCookPanel lcp;

    public RewardWindow rdw;

    public int foodtype;

    /// <summary>
    /// 路障已完成的图标
    /// </summary>
    public GameObject colorFullIcon;

    /// <summary>
    /// 路障槽没派灰色按钮
    /// </summary>
    public GameObject grayIcon;

    /// <summary>
    /// 路障槽迟到时黄色按钮
    /// </summary>
    public GameObject rdIcon;

    /// <summary>
    /// 关卡派脆脆灰色按钮
    /// </summary>
    public GameObject grayIcon2;

    public static Roadblock madan;

    [HideInInspector]
    public LevelSelectFood levelSelectFood;

    void Awake()
    {
        if (this.lcp != null)
        {
            LevelSelect parentLevelSelect = this.transform.parent.GetComponent<LevelSelect>();
            // The food requirement is read for the level after the parent's, matching the click
            // check that parent levelID + 1 is the player's last level.
            this.levelSelectFood = Global.DB.GetLevelSelectFoodByLevelId(parentLevelSelect.levelID + 1);
        }
    }
    void Start()
    {
        //初始化路障状态
        if (IsShowed())
        {
            SetLevelRoadblockComplete();
        }
    }
    /// <summary>
    /// 打开路障
    /// </summary>
    public void Show()
    {
        if (this.lcp != null)
        {
            this.lcp.levelid = Global.Player.GetPlayerLastLevel();
            this.lcp.Init();
            // The static madan refers to the roadblock whose cook panel was opened most recently.
            madan = this;
        }
        if (rdw != null)
        {
            // The node is marked complete before the reward is granted. The record is written
            // afterwards so Start restores the completed state later.
            this.SetLevelRoadblockComplete();
            rdw.Init(this.foodtype);
            this.Save();
        }      
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void Save()
    {
        int roadblockid = this.transform.parent.GetComponent<LevelSelect>().levelID;
        Global.Player.SaveRoadblockRecord(new RoadblockRecord()
            {
                RoadblockId = roadblockid,
                IsShowed = true
            });
    }

    void OnMouseUpAsButton()
    {
        //路障已派好时点击无效
        if (this.colorFullIcon != null && this.colorFullIcon.activeSelf)
        {
            return;
        }

        if (this.rdw == null && this.lcp != null)
        {
            //点击最新的路障槽时打开派脆脆界面
            LevelSelect parentLevelSelect = this.transform.parent.GetComponent<LevelSelect>();
            // Clicks count only when no UI widget is under the pointer.
            if (UICamera.hoveredObject == null)
            {
                if (parentLevelSelect.levelID + 1 == Global.Player.GetPlayerLastLevel())
                {
                    var foods = Global.Player.GetPlayerDataByType(PlayerDataType.Food);
                    var currFoodData = foods.FirstOrDefault(d => d.KeyId == levelSelectFood.FoodId);
                    // The panel opens when the player has none of the food or too little. For
                    // example, needing 3 and holding 2 opens it; holding 3 does not.
                    if (currFoodData == null || currFoodData.Quantity < levelSelectFood.FoodQuantity)
                    {
                        this.Show();
                    }
                }
            }
        }

        
    }


    public void SetLevelRoadblockComplete()
    {
        // Cook-panel roadblocks show the full-colour icon and save a record. Reward roadblocks
        // instead swap the gray icon for grayIcon2.
        if (this.rdw == null)
        {
            if (this.colorFullIcon != null)
            {
                this.colorFullIcon.gameObject.SetActive(true);
                this.Save();
            }
            this.grayIcon.gameObject.SetActive(false);
        }
        else
        {
            if (this.grayIcon != null)
            {
                this.grayIcon.SetActive(false);
            }
            if (this.grayIcon2 != null)
            {
                this.grayIcon2.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 本路障是否已显示过
    /// </summary>
    /// <returns></returns>
    public bool IsShowed()
    {
        int roadblockid = this.transform.parent.GetComponent<LevelSelect>().levelID;
        // Any record for this levelID counts as shown; its contents are not checked.
        RoadblockRecord record = Global.Player.GetRoadblockRecord(roadblockid);
        if (record != null)
        {
            return true;
        }
        return false;
    }


    public bool IsCookFood()
    {
        if(levelSelectFood != null)
        {
            int quantity = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Food, levelSelectFood.FoodId);
            if (quantity >= levelSelectFood.FoodQuantity)
            {
                return true;
            }
        }
        return false;
    }
}

public class RoadblockRecord
{
    public int RoadblockId;

    public bool IsShowed;
}
