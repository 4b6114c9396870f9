/*
 * Shows tutorials through one shared instance. Callers invoke OnShowTutorial, which raises an
 * event that this component subscribes to itself while enabled; the handler then loads either
 * scene tutorials or level tutorials, depending on whether a GameObject named "Scene" was found at
 * Awake. When matching entries exist, the Tutorial object is activated and given the list. When
 * the list is null, OnComplete raises the completion event instead. Level tutorials also pass
 * through TutorialByOrder, which can append the strengthen tutorial entries once the player
 * qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened TutorialManage is the one other code reaches.
    /// </summary>
    public static TutorialManage instance = null;
    public Tutorial turorial = null;

    #region CONST
    
    #endregion

    #region PARAMETERS

    /// <summary>
    /// Fixed at Awake; for the whole lifetime it decides whether requests load scene or level
    /// tutorials.
    /// </summary>
    private bool isScene = false;
    private GameObject scene = null;

    #endregion

    #region DELEGATES

    public delegate void showTutorialHandler(string input);
    public delegate void CompleteHandler();
    public delegate void onShowDetailPanelHandler();

    #endregion

    #region DELEGATE EVENTS

    public event showTutorialHandler onShowTutorialE = null;
    public event CompleteHandler onCompleteE = null;
    public event onShowDetailPanelHandler onShowDetailE = null;

    #endregion

    #region UNITY

    private void Awake()
    {
        instance = this;

        scene = GameObject.Find("Scene");
        if (scene != null)
        {
            isScene = true;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// The handler is attached only while enabled, so requests made while this component is
    /// disabled reach no handler of its own.
    /// </summary>
    private void OnEnable()
    {
        onShowTutorialE += Tutorial_showTutorialE;
    }

    private void OnDisable()
    {
        onShowTutorialE -= Tutorial_showTutorialE;
    }

    #endregion

    #region METHOD

    /// <summary>
    /// Each raiser null-checks its event, because invoking an event with no subscribers throws.
    /// </summary>
    public void OnShowTutorial(string input)
    {
        if (onShowTutorialE != null)
        {
            onShowTutorialE(input);
        }
    }

    public void OnComplete()
    {
        if (onCompleteE != null)
        {
            onCompleteE();
        }
    }

    public void OnShowDetail()
    {
        if (onShowDetailE != null)
        {
            onShowDetailE();
        }
    }

    private void Tutorial_showTutorialE(string input)
    {
        if (isScene)
        {
            InitTutorialScene(input);
        }
        else
        {
            InitTutorialLevel(input);
        }
    }

    private void InitTutorialLevel(string input)
    {
        int levelId = Global.Player.GetPlayerLastLevel();

        List<TutorialInfo> tutorials = Global.DB.GetLevelTutorial(levelId, "Level");
        // A "Strengthen" request drops the level's own entries, so only strengthen entries that
        // TutorialByOrder may append can remain.
        if (input == "Strengthen")
        {
            tutorials = null;
        }

        tutorials = TutorialByOrder(tutorials);

        if (tutorials != null)
        {
            // The tutorial opens only for "all" or when some entry's Operation equals the request;
            // otherwise nothing is shown and no completion is raised.
            if (input == "all" || tutorials.Count(T => T.Operation == input) > 0)
            {
                turorial.gameObject.SetActive(true);
                turorial.Init(tutorials);
            }
        }
        else
        {
            OnComplete();
        }
    }

    public void Hide()
    {
        turorial.gameObject.SetActive(false);
    }

    private void InitTutorialScene(string input)
    {
        // Scene tutorials are keyed by Global.CurrentLevelId instead of the player's last level,
        // and skip the filtering and strengthen checks.
        List<TutorialInfo> tutorials = Global.DB.GetLevelTutorial(Global.CurrentLevelId, "Scene");
        if (tutorials != null)
        {
            if (input == "all" || tutorials.Count(T => T.Operation == input) > 0)
            {
                turorial.gameObject.SetActive(true);
                turorial.Init(tutorials);
            }
        }
        else
        {
            OnComplete();
        }
    }

    /// <summary>
    /// Keeps entries whose LevelId is nonzero and always returns a new list, empty when none
    /// qualify. While the Strengthen tutorial counter is 0, players who already have
    /// StrengthenEmpirical data are marked as having seen it (set to 1) and get no strengthen
    /// entries. Other players get the level-0 "Strengthen" entries appended once they have at least
    /// 6 stars and 2 food; for example, 6 stars and 1 food appends nothing.
    /// </summary>
    private List<TutorialInfo> TutorialByOrder(List<TutorialInfo> all)
    {
        List<TutorialInfo> tutorialsInfo = new List<TutorialInfo>();

        if (all != null)
        {
            foreach (TutorialInfo item in all)
            {
                if (item.LevelId != 0)
                {
                    tutorialsInfo.Add(item);
                }
            }
        }

        int count = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)TutorialType.Strengthen);

        if (count == 0)
        {
            int playerStrengthenCount = Global.Player.GetPlayerDataByType(PlayerDataType.StrengthenEmpirical).Count;

            if (playerStrengthenCount > 0)
            {
                Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)TutorialType.Strengthen, 1, true);
            }
            else
            {
                int stars = Global.Player.GetHavingStars();
                int foodCount = Global.Player.GetHavingFoodCount();
                if (stars >= 6 && foodCount >= 2)
                {
                    List<TutorialInfo> strenthen = Global.DB.GetLevelTutorial(0, "Strengthen");
                    if (strenthen != null)
                    {
                        foreach (TutorialInfo item in strenthen)
                        {
                            tutorialsInfo.Add(item);
                        }
                    }
                }
            }
        }

        return tutorialsInfo;
    }

    #endregion
}
