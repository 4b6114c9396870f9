/*
 * Builds and runs the NGUI bar of ability buttons from the active ability list that AbilityManager
 * holds. Start makes one button per ability by cloning the first button and offsetting each clone
 * by the bar's orientation, then sets each icon and its count or gem price; PerkManager's
 * new-ability event appends one more button the same way. A click maps the button back to its list
 * index and asks AbilityManager to select that ability. Depending on the result code, it shows a
 * message, opens the diamond view or highlights the button. Abilities with certain effect
 * components or target areas fire at once, refresh their labels, start cooldown and raise
 * onAbilityE. Button index i is assumed to match ability index i throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UINGUIAbilityButtons : MonoBehaviour {
    /// <summary>
    /// Set in Awake; if several of these wake, the last one to run Awake is kept.
    /// </summary>
    static public UINGUIAbilityButtons instance;

    private GameObject thisObj;

    public _Orientation buttonOrientation = _Orientation.Left;

    /// <summary>
    /// Element 0 must already be assigned, since it is the template every other button is cloned
    /// from; later entries are appended in ability order.
    /// </summary>
    public List<NGUIButton> abilityButtons = new List<NGUIButton>();
    public List<NGUIRscItem> rscAbilityCost = new List<NGUIRscItem>();

    private List<UISprite> spBackground = new List<UISprite>();

    public bool fixTooltipPos = false;
    public GameObject tooltipObj;
    public UILabel lbAbilityName;
    public UILabel lbAbilityDesp;
    private Vector3 tooltipPosOffset;

    public Transform selectedHighlight;

    int selectedAbilityID = -1;

    public delegate void AbilityHandler(Ability ability);
    /// <summary>
    /// Raised after an instant-use ability is handled, with that ability, whether or not
    /// ActivateAbility succeeded.
    /// </summary>
    public static event AbilityHandler onAbilityE;

    public int GetSelectedAbilityID() { return selectedAbilityID; }

    void Awake() {
        instance = this;
        thisObj = gameObject;
        // The bar is reset to its parent's origin, and the child anchors are switched on to place
        // the individual widgets.
        transform.localPosition = Vector3.zero;
        UIAnchor[] anchors = thisObj.GetComponentsInChildren<UIAnchor>();
        for(int i=0; i<anchors.Length; i++) {
            anchors[i].enabled = true;
        }

    }

    // Use this for initialization
    void Start () {
        // Without an AbilityManager in the scene the whole bar is hidden and no buttons are built.
        AbilityManager abilityManager = (AbilityManager)FindObjectOfType(typeof(AbilityManager));

        if(abilityManager == null) {
            Utility.SetActive(thisObj, false);
            return;
        }

        InitButtons();
    // Runs after the buttons exist, so no button is left tweening and the manager starts with
    // nothing selected.
    ClearSelection();
    }

    void InitButtons() {
        List<Ability> activeAbilityList = AbilityManager.GetActiveAbilityList();

        // With no abilities the bar is hidden; the loop below then does nothing.
        if(activeAbilityList.Count == 0) {
            Utility.SetActive(thisObj, false);
        }

        for(int i=0; i<activeAbilityList.Count; i++) {
            Ability ability = activeAbilityList[i];

            //initialize buttons, add if not enough
            if(i == 0) {
                // The first ability reuses the template button itself instead of a clone.
                abilityButtons[i].Init();
            }
            else {
                // Clones step 120 across or 90 vertically per index, for example Left with i = 2
                // gives (-240, 0, 0) and Down with i = 2 gives (0, -180, 0).
                Vector3 posVec3 = Vector3.zero;
                if(buttonOrientation == _Orientation.Right) {
                    posVec3 = new Vector3(i * 120, 0, 0);
                }
                else if(buttonOrientation == _Orientation.Left) {
                    posVec3 = new Vector3(-i * 120, 0, 0);
                }
                else if(buttonOrientation == _Orientation.Down) {
                    posVec3 = new Vector3(0, -i * 90, 0);
                }
                else if(buttonOrientation == _Orientation.Up) {
                    posVec3 = new Vector3(0, i * 90, 0);
                }
                // Appending keeps list index equal to ability index, which GetButtonID, UnSelect
                // and UpdateAllAbilityButtons rely on.
                abilityButtons.Add(abilityButtons[0].CloneItem("ButtonAbility" + (i + 1), posVec3));
            }

            //assign action
            if(ability.visualEffect != null) {
                // Abilities without a visual effect still get a button, but clicking it calls
                // nothing here.
                UIEventListener.Get(abilityButtons[i].rootObj).onClick += OnAbilityButton;
            }

            //updating count labels
            GameObject diamondobj = abilityButtons[i].rootT.FindChild("diamond").gameObject;
            GameObject countobj = abilityButtons[i].rootT.FindChild("countBG").gameObject;
            // A count of 0 shows the diamond badge with the gem price; any other count shows the
            // count badge instead.
            if(ability.count == 0) {
                diamondobj.SetActive(true);
                countobj.SetActive(false);
                diamondobj.transform.FindChild("Count").GetComponent<UILabel>().text = ability.diamondCount.ToString();
            }
            else {
                diamondobj.SetActive(false);
                countobj.SetActive(true);
                countobj.transform.FindChild("Count").GetComponent<UILabel>().text = ability.count.ToString();
            }

            //assign sprite name
            abilityButtons[i].spriteIcon.spriteName = ability.iconName;
            abilityButtons[i].rootT.GetComponent<ButtonAbilityItem>().ability = ability;
            abilityButtons[i].rootT.GetComponent<ButtonAbilityItem>().spriteIcon = abilityButtons[i].spriteIcon;

        }

        // If the first tutorial entry for the current level has this name, the bar is hidden after
        // it has been built, which also unsubscribes it through OnDisable.
        if(Main.Current.LevelTutorials != null && Main.Current.LevelTutorials.Count > 0) {
            LevelTutorialInfo levelTutorialInfo = Main.Current.LevelTutorials.FirstOrDefault(item => item.LevelID == Global.CurrentLevelId);
            if(levelTutorialInfo != null && levelTutorialInfo.TutorialName == "Pingdiguo") {
                gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// The subscription only lives while the object is enabled, so a new ability gained while the
    /// bar is hidden adds no button.
    /// </summary>
    void OnEnable() {
        PerkManager.onNewAbilityE += OnExtendAbilityButtons;
    }

    void OnDisable() {
        PerkManager.onNewAbilityE -= OnExtendAbilityButtons;
    }

    public void OnExtendAbilityButtons(Perk perk) {
        // The new button takes the next index and assumes the new ability sits at that same index
        // in the active list.
        int i = abilityButtons.Count;
        Vector3 posVec3 = Vector3.zero;
        if(buttonOrientation == _Orientation.Right) {
            // Buttons added later keep the spacing of the first ones, 120 across and 90 down. With
            // 3 existing buttons, the new one goes to x = 360 for Right.
            posVec3 = new Vector3(i * 120, 0, 0);
        }
        else if(buttonOrientation == _Orientation.Left) {
            posVec3 = new Vector3(-i * 120, 0, 0);
        }
        else if(buttonOrientation == _Orientation.Down) {
            posVec3 = new Vector3(0, -i * 90, 0);
        }
        else if(buttonOrientation == _Orientation.Up) {
            posVec3 = new Vector3(0, i * 90, 0);
        }

        abilityButtons.Add(abilityButtons[0].CloneItem("AbilityTower" + (i + 1), posVec3));

        Ability ability = AbilityManager.GetActiveAbilityList()[i];
        // As in InitButtons, only an ability with a visual effect answers a tap.
        if(ability.visualEffect != null) {
            UIEventListener.Get(abilityButtons[i].rootObj).onClick += OnAbilityButton;
        }
        // The new button's count or gem price, from the stored quantity as for the others.
        UpdateAllAbilityButtons();

        abilityButtons[i].spriteIcon.spriteName = ability.iconName;
        // The clone's ButtonAbilityItem still holds the template's ability until it is given this one.
        abilityButtons[i].rootT.GetComponent<ButtonAbilityItem>().ability = ability;
        abilityButtons[i].rootT.GetComponent<ButtonAbilityItem>().spriteIcon = abilityButtons[i].spriteIcon;

    }

    /// <summary>
    /// The whole click path runs synchronously, from selection through optional activation to
    /// un-highlighting the previous button.
    /// </summary>
    public void OnAbilityButton(GameObject butObj) {
        AudioManager2.Play("执行操作");
        UINGUI.instance.HideUI();

        // An object that matches no button maps to index 0.
        int id = GetButtonID(butObj);

        // Read before SelectAbility changes it, so the previously highlighted button can be reset
        // afterwards.
        int oldSelectedID = AbilityManager.GetSelectedAbilityID();

        // Codes 1, 2, 3 and 100 each stop here without highlighting the clicked button; 100 only
        // clears the old highlight.
        int returnFlag = AbilityManager.SelectAbility(id);

        if(returnFlag == 1) {
            UINGUI.DisplayMessage("Ability is on cooldown");
            return;
        }
        else if(returnFlag == 2) {
            TDDiamond.Show();
            return;
        }
        else if(returnFlag == 3) {
            UINGUI.DisplayMessage("Insufficient resource");
            return;
        }
        else if(returnFlag == 100)
        {
            if(oldSelectedID >= 0 && oldSelectedID <= abilityButtons.Count)
            {
                UnSelect(oldSelectedID);
            }
            return;
        }

        // The scale tween acts as the selection highlight.
        Select(id);

        int newSelectedID = AbilityManager.GetSelectedAbilityID();
        // Uses the index the manager now holds instead of the clicked one.
        Ability curAbility = AbilityManager.abilityManager.activeAbilityList[newSelectedID];
        if(curAbility != null) {
            // These abilities need no target tap and are activated immediately; any other ability
            // stays selected and highlighted.
            if(curAbility.visualEffect.GetComponent<RollingPin>() || curAbility.visualEffect.GetComponent<GuoSkill>() ||
                curAbility.visualEffect.GetComponent<PotCoverSkill>() || curAbility.visualEffect.GetComponent<Freezing>()
                || curAbility.targetArea == AbilityTargetArea.Seed || curAbility.targetArea == AbilityTargetArea.EmptySpace) {

                if(curAbility.targetArea == AbilityTargetArea.Seed && !AbilityManager.CheckIsNotMatureSeed()) {//growth技能只能在种子面板上有效
                    ClearSelection();
                    AbilityManager.abilityManager.ClearCheckedTrigger();
                    return;
                }

                // The trigger is set before activation and cleared on every exit from this branch.
                AbilityManager.abilityManager.TargetCheckedTrigger();
                int activeFlag = AbilityManager.ActivateAbility(newSelectedID);
                // On -1 no sound plays and no cooldown starts, but the selection is still cleared
                // below.
                if(activeFlag != -1) {
                    if(curAbility.visualEffect.GetComponent<GuoSkill>()) {
                        AudioManager.PlaySoundWithList("红狼锅");
                    }
                    else if(curAbility.visualEffect.GetComponent<PotCoverSkill>()) {
                        AudioManager.PlaySoundWithList("锅盖道具");
                    }
                    else if(curAbility.visualEffect.GetComponent<Freezing>()) {
                        AudioManager.PlaySoundWithList("全体冰冻道具");
                    }

                    // Refreshes this button's count label and starts its cooldown.
                    UseAbility(newSelectedID);
                }
                ClearSelection();

                AbilityManager.abilityManager.ClearCheckedTrigger();

                if(onAbilityE != null)
                    onAbilityE(curAbility);
            }
        }

        // If the old index equals the one just selected, this also stops the tween that Select
        // started.
        if(oldSelectedID >= 0 && oldSelectedID <= abilityButtons.Count)
        {
            UnSelect(oldSelectedID);
        }
    }

    public void OnHoverAbilityButton(GameObject butObj, bool state) {

    }

    /// <summary>
    /// A linear match on the button's root object.
    /// </summary>
    int GetButtonID(GameObject butObj) {
        for(int i = 0; i < abilityButtons.Count; i++) {
            if(butObj == abilityButtons[i].rootObj)
                return i;
        }

        return 0;
    }

    /// <summary>
    /// The coroutine body runs at once up to its yield, so labels and cooldown update within this
    /// call.
    /// </summary>
    public void UseAbility(int ID) {
        StartCoroutine(AbilityCD(ID));
    }

    IEnumerator AbilityCD(int ID) {
        UnSelect(ID);

        // The count is read after activation, so the label reflects the value left afterwards.
        Ability ability = AbilityManager.GetActiveAbilityList()[ID];
        GameObject diamondobj = abilityButtons[ID].rootT.FindChild("diamond").gameObject;
        GameObject countobj = abilityButtons[ID].rootT.FindChild("countBG").gameObject;
        if(ability.count != 0) {
            countobj.transform.FindChild("Count").GetComponent<UILabel>().text = ability.count.ToString();
        }
        else {
            // Once the count reaches 0 the badge swaps from count to gem price.
            countobj.gameObject.SetActive(false);
            diamondobj.gameObject.SetActive(true);
            diamondobj.transform.FindChild("Count").GetComponent<UILabel>().text = ability.diamondCount.ToString();
        }

        abilityButtons[ID].rootT.GetComponent<ButtonAbilityItem>().StartCD();

        // Waits one frame and then ends; nothing follows the yield.
        yield return null;

    }


    /// <summary>
    /// Indexes abilityButtons with the ability index, so there must be at least as many buttons as
    /// abilities.
    /// </summary>
    public void UpdateAllAbilityButtons() {
        List<Ability> abilityList = AbilityManager.GetActiveAbilityList();
        for(int i = 0; i < abilityList.Count; i++) {
            Ability ability = abilityList[i];
            GameObject diamondobj = abilityButtons[i].rootT.FindChild("diamond").gameObject;
            GameObject countobj = abilityButtons[i].rootT.FindChild("countBG").gameObject;

            // The stored quantity overwrites ability.count; at zero the gem price shows instead.
            int skillCount = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, ability.ID);

            // For example, a stored quantity of 3 sets count to 3 and shows "3"; a quantity of 0
            // sets count to 0 and shows diamondCount.
            if(skillCount > 0) {
                ability.count = skillCount;

                diamondobj.SetActive(false);
                countobj.SetActive(true);
                countobj.transform.FindChild("Count").GetComponent<UILabel>().text = ability.count.ToString();
            }
            else {
                ability.count = 0;

                countobj.gameObject.SetActive(false);
                diamondobj.gameObject.SetActive(true);
                diamondobj.transform.FindChild("Count").GetComponent<UILabel>().text = ability.diamondCount.ToString();
            }
        }
    }

    /// <summary>
    /// A negative index, meaning nothing is selected, is ignored.
    /// </summary>
    public void UnSelect(int selectId) {
        if(selectId >= 0) {
            NGUIButton button = abilityButtons[selectId];
            TweenScale scale = button.rootT.GetComponent<TweenScale>();
            // Disabling the tween leaves the scale wherever it stopped, so it is reset to one
            // explicitly.
            scale.enabled = false;
            button.rootT.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// The scale stays animated until UnSelect runs for the same index.
    /// </summary>
    public void Select(int selectId) {
        if(selectId >= 0) {
            NGUIButton button = abilityButtons[selectId];
            TweenScale scale = button.rootT.GetComponent<TweenScale>();
            scale.enabled = true;
        }

    }

    public void ClearSelection() {
        // The button is reset using the manager's current index before the manager clears it; the
        // reverse order would lose that index.
        UnSelect(AbilityManager.GetSelectedAbilityID());
        AbilityManager.UnselectAbility();
    }

}
