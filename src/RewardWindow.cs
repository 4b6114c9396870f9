/*
 * Grants and shows the reward for the player's last level. Init finds the RewardItem whose LevelId
 * matches and credits its entries as materials, foods, skills or diamonds, depending on type. It
 * then turns on that section and scales the window in. If the foods raised growth enough to unlock
 * turrets or a chow hound, the tween-end callback starts a coroutine that opens NewTurretTip while
 * the OK button is locked. OkButtonClick hides every section and refreshes the backpack or food
 * selection that received the reward.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class RewardWindow : MonoBehaviour {

    public GameObject UIMaterialType;
    public GameObject UIFoodType;
    public GameObject UIAbilityType;
    public GameObject UIDiamondType;

    public BackpackPanel backpack;

    public FoodSelect foodselect;

    public NewTurretTip NewTurretPanel;

    public RewardItem[] RewardItems;

    public UIButton OKButton;

    private int currenttype;

    private List<TurretInfo> newturrets;

    private ChowHoundInfo chowHoundInfo;

    private bool isNewturret;

    void Start()
    {
        this.gameObject.transform.localPosition = Vector3.zero;
    }

    public void Init(int type)
    {
        // OkButtonClick reads this to decide which panel to refresh.
        this.currenttype = type;
        RewardItem rewardItem = null;
        // The first item whose LevelId equals the player's last level is used; if none match,
        // rewardItem stays null.
        foreach (RewardItem item in RewardItems)
        {
            if (item.LevelId == Global.Player.GetPlayerLastLevel())
            {
                rewardItem = item;
                break;
            }
        }
        if (type == 0)
        {
            this.UIMaterialType.SetActive(true);
            foreach (PlayerPrefsDataValue material in rewardItem.RewardDatas)
            {
                Global.Player.SetPlayerData(PlayerDataType.Material, material.KeyId, material.Quantity, true);
                if (!Global.NewMateriaKeysList.Contains(material.KeyId))
                {
                    Global.NewMateriaKeysList.Add(material.KeyId);
                }
                
            }
        }
        else if (type == 1)
        {
            this.UIFoodType.SetActive(true);
            this.newturrets = new List<TurretInfo>();
            this.chowHoundInfo = null;
            foreach (PlayerPrefsDataValue food in rewardItem.RewardDatas)
            {
                Global.Player.SetPlayerData(PlayerDataType.Food, food.KeyId, food.Quantity, true);

                FoodInfo foodinfo = Global.DB.GetFoodInfoByFoodId(food.KeyId);
                if (foodinfo != null)
                {
                    // Growth is read before and after adding the food's CookGrowthValue, so the
                    // two values bound the span this food just crossed. For example, 40 before and
                    // 55 after looks up unlocks between 40 and 55.
                    int lastValue = Global.Player.GetPlayerGrowthValue();
                    Global.Player.SetPlayerGrowthValue(foodinfo.CookGrowthValue);
                    int thisValue = Global.Player.GetPlayerGrowthValue();
                    // Each food's unlocks join the earlier foods'; a food that unlocks nothing leaves them.
                    List<TurretInfo> turrets = Global.DB.GetTurretInfoByNeedGrowthValue(lastValue, thisValue);
                    if (turrets != null) this.newturrets.AddRange(turrets);
                    this.chowHoundInfo = Global.DB.GetChowHoundInfoByGrowthValue(lastValue, thisValue) ?? this.chowHoundInfo;

                    // The latest chow hound found so far is unlocked and selected again after each
                    // food.
                    if (chowHoundInfo != null)
                    {
                        Global.Player.SetPlayerData(PlayerDataType.ChowHoundUnLock, chowHoundInfo.ChowHoundInfoId, 1, false);
                        Global.Player.SetSelectChowHoundId(chowHoundInfo.ChowHoundInfoId);
                    }

                    // This flag is set only here and cleared at the end of NewTurretPanelShow, so
                    // it decides whether ShowTweenEnd opens the unlock panel.
                    if ((this.newturrets != null && this.newturrets.Count > 0) || chowHoundInfo != null)
                    {
                        isNewturret = true;
                    }
                }

                if (!Global.NewFoodKeysList.Contains(food.KeyId))
                {
                    Global.NewFoodKeysList.Add(food.KeyId);
                }


            }
        }
        else if (type == 2)
        {
            this.UIAbilityType.SetActive(true);
            foreach (PlayerPrefsDataValue ability in rewardItem.RewardDatas)
            {
                // Each entry overwrites the same three widgets, so only the last ability is
                // displayed, though every entry is credited.
                Ability rewardAbility = this.GetAbilityById(ability.KeyId);

                UIAbilityType.transform.FindChild("MaterialIco").GetComponent<UISprite>().spriteName = rewardAbility.iconName;
                UIAbilityType.transform.FindChild("RewardCount").GetComponent<UILabel>().text = "×" + ability.Quantity.ToString();
                UIAbilityType.transform.FindChild("MaterialDetailed").GetComponent<UILabel>().text = "获得了" + rewardAbility.CNname;
                Global.Player.SetPlayerData(PlayerDataType.Skill, ability.KeyId, ability.Quantity, true);
            }
        }
        else if (type == 3)
        {
            this.UIDiamondType.SetActive(true);
            // Every entry's quantity is added to the diamond total, but the label keeps only the
            // last entry's count.
            foreach (var item in rewardItem.RewardDatas)
            {
                UIDiamondType.transform.FindChild("RewardCount").GetComponent<UILabel>().text = "×" + item.Quantity.ToString();
                Global.Player.SetDiamond(item.Quantity);
            }
        }
        this.Show();
    }

    IEnumerator NewTurretPanelShow()
    {
        // OK stays disabled for the two seconds around opening the unlock panel. The flag is then
        // cleared so a later reward without unlocks skips the panel.
        this.OKButton.isEnabled = false;
        yield return new WaitForSeconds(1.0f);
        this.NewTurretPanel.Init(newturrets, chowHoundInfo, base.gameObject);
        yield return new WaitForSeconds(1.0f);
        this.OKButton.isEnabled = true;
        this.isNewturret = false;
    }

    private Ability GetAbilityById(int id)
    {
        Ability ability = null;
        AbilityListPrefab skillListPrefab = Global.GetAllAbilityPrefab();
        if (skillListPrefab != null)
        {
            // Returns null when the prefab list is missing or no ability has this id.
            ability = skillListPrefab.abilityList.FirstOrDefault(c => c.ID == id);
        }
        return ability;
    }
    
    public void OkButtonClick()
    {
        this.Hide();
        if (this.currenttype == 0)
        {
            this.backpack.Init(null);
        }
        else if (this.currenttype == 1)
        {
            this.foodselect.Init(null);
        }
        AudioManager2.Play("关闭返回");
    }

    private void Show()
    {
        // Starting from zero scale lets the tween grow the window to full size after a 0.1 s delay
        // with an overshooting ease. When it finishes, iTween calls ShowTweenEnd by name on this
        // object.
        base.gameObject.transform.localScale = Vector3.zero;
        base.gameObject.SetActive(true);

        iTween.ScaleTo(base.gameObject,
            iTween.Hash("scale", Vector3.one, "time", 0.3f, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack,"oncomplete","ShowTweenEnd"));
    }

    private void ShowTweenEnd()
    {
        if (isNewturret)
        {
            StartCoroutine(NewTurretPanelShow());
        }
    }

    private void Hide()
    {
        // Every section is switched off, so the next Init shows only the one it turns on.
        base.gameObject.SetActive(false);
        this.UIFoodType.SetActive(false);
        this.UIMaterialType.SetActive(false);
        this.UIAbilityType.SetActive(false);
        this.UIDiamondType.SetActive(false);
        LevelSelect.HeadObjGoOn();
    }
}

[System.Serializable]
public class RewardItem
{
    public int LevelId;
    public PlayerPrefsDataValue[] RewardDatas;
}
