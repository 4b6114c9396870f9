/*
 * Runs one tutorial step that teaches an ability button during a battle. Show displays the step
 * only while the saved progress for its tutorialType is below levelId; otherwise it hands off to
 * the next tutorial. While enabled, the step listens for wave ends, ability use and CompleteWait's
 * completion. The first wave end starts Prompt. Prompt waits for enough creeps, pauses the game,
 * points guide1 at a creep, then reveals one ability button with the hollowed mask and guide2.
 * Using any ability saves the progress and shows the completion panel, and that panel's completion
 * resumes the game and input.
 */
using System.Collections;
using UnityEngine;

public class TutorialPan : SceneBase
{
    public GameObject guide1;
    public GameObject guide2;

    private CompleteWait completeWait;

    /// <summary>
    /// Used both as the threshold in Show and as the progress value Complete saves: stored progress
    /// 1 shows the step, stored progress 2 skips it.
    /// </summary>
    private int levelId = 2;

    void Awake()
    {
        // Tutorial.instance must already be assigned when this Awake runs; OnEnable and OnDisable
        // then rely on the cached component.
        completeWait = Tutorial.instance.completeWait.GetComponent<CompleteWait>();
    }

    protected override void SceneInit()
    {
        GameControl.gameControl.IsTutorial = false;
        GameControl.GameResume();
    }

    private void OnEnable()
    {
        SpawnManager.onWaveEndSpawnE += SpawnManager_onWaveEndSpawnE;
        UINGUIAbilityButtons.onAbilityE += UINGUIAbilityButtons_onAbilityE;
        completeWait.onCompleteE += completeWait_onCompleteE;
    }

    private void OnDisable()
    {
        SpawnManager.onWaveEndSpawnE -= SpawnManager_onWaveEndSpawnE;
        UINGUIAbilityButtons.onAbilityE -= UINGUIAbilityButtons_onAbilityE;
        completeWait.onCompleteE -= completeWait_onCompleteE;
    }

    public override void Show()
    {
        int playerQuantity = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);

        if (playerQuantity < levelId)
        {
            base.Show();
        }
        else
        {
            Tutorial.instance.NextTutorial();
        }
    }

    private void SpawnManager_onWaveEndSpawnE(int waveID)
    {
        // The first wave end starts the one Prompt coroutine; OnEnable subscribes again if the step is shown again.
        SpawnManager.onWaveEndSpawnE -= SpawnManager_onWaveEndSpawnE;
        StartCoroutine(Prompt());
    }

    private void completeWait_onCompleteE()
    {
        GameControl.GameResume();
        GameControl.EnableReceivingInput();
    }

    #region COROUTINE

    private IEnumerator Prompt()
    {
        float spanTime = 0;
        while (true)
        {
            // Waits until the wave ID exceeds 2 and more than 3 creeps exist. On the first frame
            // this holds while unpaused, it pauses, blocks tower operations and input, and shows
            // the mask. It then exits once the 0.3 seconds in spanTime have passed.
            if (SpawnManager.GetCurrentWaveID() > 2 && GameControl.GetAllCreep().Count > 3)
            {
                if (GameControl.IsPause() == false)
                {
                    Main.Current.Tutorial_ShowUI();
                    GameControl.GameParuse();
                    GameControl.gameControl.disableOperation = DisableOperation.Tower;
                    GameControl.DisableReceivingInput();
                    Tutorial.instance.ShowMaskCamera();
                    Tutorial.instance.Init();
                    spanTime = Time.time + 0.3f;
                }
                if (Time.time > spanTime)
                {
                    break;
                }
            }
            yield return null;
        }

        //获取距离起点最近的怪物
        float distance = float.PositiveInfinity;
        UnitCreep focusCreep = null;
        foreach (UnitCreep creep in GameControl.GetAllCreep())
        {
            // Null or dead creeps are skipped. The smallest distance moved wins, and ties keep the
            // earlier creep; for moves of 4, 2.5 and 7, the 2.5 creep is chosen.
            if (creep == null || creep.GetCurrentHP() <= 0)
            {
                continue;
            }

            if (creep.GetDistanceMoved() < distance && creep.GetCurrentHP() > 0)
            {
                distance = creep.GetDistanceMoved();
                focusCreep = creep;
            }

        }

        #region 获取遮罩的位置


        // The creep's world position becomes a screen point through the main camera, then a
        // UI-camera world point with z zeroed, so guide1 sits over the creep. The guide pops in
        // from scale zero over 0.3 seconds.
        Vector3 scPos = Camera.main.WorldToScreenPoint(focusCreep.transform.position);
        Vector3 promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptBox.z = 0f;
        guide1.transform.localScale = Vector3.zero;
        guide1.transform.position = promptBox;
        guide1.SetActive(true);
        iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        Tutorial.instance.ShowSkipPanel();

        // The guide stays for 3 seconds; a skip moves endTime to now so the loop ends next frame.
        // isSkip is then cleared so a later wait starts unskipped.
        float endTime = Time.time + 3f;
        while (Time.time <= endTime)
        {
            if (isSkip)
            {
                endTime = Time.time;
            }
            yield return null;
        }
        isSkip = false;

        Tutorial.instance.HideSkipPanel();
        guide1.SetActive(false);

        Transform tf = null;
        // Picks the first ability button whose child "Icon" uses sprite "pingdiguo" and re-enables
        // its collider so only that button can be pressed.
        BoxCollider[] boxs = UINGUI.instance.uiAbilityButtons.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < boxs.Length; i++)
        {
            if (boxs[i].transform.Find("Icon").GetComponent<UISprite>().spriteName == "pingdiguo")
            {
                tf = boxs[i].transform;
                boxs[i].enabled = true;
                break;
            }
        }

        scPos = UINGUI.uiCam.WorldToScreenPoint(tf.position);

        // The button's screen point is projected through the mask camera with y zeroed to place
        // the hole in the mask over the button.
        Vector3 hollowed = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowed.y = 0;
        Tutorial.instance.hollowed.transform.position = hollowed;
        Tutorial.instance.hollowed.SetActive(true);

        promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptBox.z = 0f;
        guide2.transform.localScale = Vector3.zero;
        guide2.transform.position = promptBox;
        guide2.SetActive(true);
        iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        #endregion
    }

    private void UINGUIAbilityButtons_onAbilityE(Ability ability)
    {
        Complete();
    }

    private void Complete()
    {
        // Saves levelId as this tutorial's progress, so later calls to Show skip the step; the
        // wait panel's completion then resumes play.
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, levelId, false);
        guide2.SetActive(false);
        Tutorial.instance.completeWait.SetActive(true);
    }

    #endregion
}
