/*
 * Popup that presents newly gained turrets one at a time and then, if one is given, a new
 * chowhound; each Hide advances to the next card. Init resets the index and shows the first
 * turret, or the chowhound when the list is null or empty. Hide steps through turrets by listIndex
 * and shows the chowhound once the list runs out. When nothing is left it calls
 * LevelSelect.HeadObjGoOn, but only if the invoking object is named FoodCooking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class NewTurretTip : MonoBehaviour
{
    public UISprite TowerIcon;
    public UILabel TowerName;
    public UILabel TowerDetailed;      
    public UILabel TitleLabel;
    public UISprite ChowHoundIcon;
    /// <summary>
    /// Object that opened the popup; Hide checks only its name.
    /// </summary>
    private GameObject invokeObj;
    private List<TurretInfo> turrets;
    private ChowHoundInfo chowhound;
    /// <summary>
    /// Index into turrets of the card on screen.
    /// </summary>
    private int listIndex;

    void Start()
    {
        gameObject.transform.localPosition = Vector3.zero;
    }

    public void Init(List<TurretInfo> list, ChowHoundInfo info,GameObject obj)
    {
        listIndex = 0;
        turrets = list;
        invokeObj = obj;
        chowhound = info;
       
        if (list != null && list.Count > 0)
        {
            Show(turrets[listIndex]);
        }
        else
        {
            ShowChowHound();
        }
        AudioManager2.Play("获得奖励");
    }

    private void Show(TurretInfo info)
    {
        TitleLabel.text = "获得了新炮塔";
        TowerIcon.gameObject.SetActive(true);
        ChowHoundIcon.gameObject.SetActive(false);
        // The icon comes from the tower prefab whose ID matches TurretId.
        UnitTower u = GetUnitTowerByPrefabID(info.TurretId);
        TowerName.text = info.TurretNameCN;
        TowerDetailed.text = info.TurretDetailed;
        TowerIcon.spriteName = u.iconName;
        // Each card scales in from zero after a 0.3 s delay.
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        iTween.ScaleTo(
            gameObject,
            iTween.Hash("scale", Vector3.one,
                        "delay", .3f,
                        "time", .3f,
                        "easetype", iTween.EaseType.easeOutBack));
    }

    private void ShowChowHound()
    {
        TitleLabel.text = "获得了新吃货";
        TowerIcon.gameObject.SetActive(false);
        ChowHoundIcon.gameObject.SetActive(true);
        TowerName.text = chowhound.ChowHoundName;
        TowerDetailed.text = chowhound.SkillExplain;
        ChowHoundIcon.spriteName = chowhound.IconName;
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        iTween.ScaleTo(
            gameObject,
            iTween.Hash("scale", Vector3.one,
                        "delay", .3f,
                        "time", .3f,
                        "easetype", iTween.EaseType.easeOutBack));
        // Cleared so later Hide calls move on to the FoodCooking check instead of showing the
        // chowhound again.
        chowhound = null;
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        // Example: with two turrets and a chowhound, Init shows turret 0, the first Hide shows
        // turret 1, the second shows the chowhound, and the third, with chowhound cleared, reaches
        // the FoodCooking check.
        if (turrets != null)
        {
            listIndex++;
            if (listIndex >= turrets.Count)
            {
                if (chowhound != null)
                {
                    ShowChowHound();
                }
                else if(invokeObj != null && invokeObj.name == "FoodCooking")
                {
                    LevelSelect.HeadObjGoOn();
                }
            }
            else
            {
                Show(turrets[listIndex]);
            }         
        }
        else if (invokeObj != null && invokeObj.name == "FoodCooking")
        {
            LevelSelect.HeadObjGoOn();
        }      
    }

    /// <summary>
    /// 根据预置文件中的ID查找UnitTower
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private UnitTower GetUnitTowerByPrefabID(int id)
    {
        UnitTower tower = null;
        TowerListPrefab towerList = Global.GetAllTowerPrefab();
        if (towerList != null)
        {
            // Returns null when the tower list is missing or no entry has the ID.
            tower = towerList.towerList.FirstOrDefault<UnitTower>(p => p.ID == id);
        }

        return tower;
    }
}
