/*
 * Runs the lesson on using the ripening agent. Show skips the lesson when saved progress already
 * reaches levelId: it forces every immature seed to status 2 and moves to the next tutorial.
 * Otherwise SceneInit blocks input and starts Prompt. Prompt lets the game run for 3.5 s, shows
 * guide1 over child during a skippable wait, then enables the RipeningAgent ability button and
 * highlights it with the hollowed mask and guide2. Using the agent saves progress and activates
 * completeWait. Its onCompleteE then resumes the game and restores input.
 */
using System.Collections;
using UnityEngine;

public class TutorialFertilizer : SceneBase
{
    public GameObject guide1;
    public GameObject guide2;
    private CompleteWait completeWait;
    private int levelId = 5;

    void Awake()
    {
        // Fetched in Awake because OnEnable subscribes to completeWait right after.
        completeWait = Tutorial.instance.completeWait.GetComponent<CompleteWait>();
    }

    protected override void SceneInit()
    {
        base.SceneInit();
        GameControl.gameControl.IsTutorial = false;
        GameControl.gameControl.disableOperation = DisableOperation.Tower;
        GameControl.DisableReceivingInput();
        Tutorial.instance.Init();
        StartCoroutine(Prompt());
    }

    void OnEnable()
    {
        completeWait.onCompleteE += completeWait_onCompleteE;
        RipeningAgent.onRipeningAgentE += RipeningAgent_onRipeningAgentE;
    }

    void OnDisable()
    {
        completeWait.onCompleteE -= completeWait_onCompleteE;
        RipeningAgent.onRipeningAgentE -= RipeningAgent_onRipeningAgentE;
    }

    public override void Show()
    {
        // Saved progress is compared with levelId 5. A value of 4 plays the lesson; 5 or more
        // takes the skip branch.
        int current = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);
        if (current < levelId)
        {
            base.Show();
        }
        else
        {
            System.Collections.Generic.List<UnitSeed> seeds = GameControl.GetAllSeed();
            for (int i = 0; i < seeds.Count; i++)
            {
                if (seeds[i].IsMature == false)
                {
                    // Status 2 is also the index into StatusSprites. The texture is set first, and
                    // then EnterNextStatus is called.
                    seeds[i].currentStatus = 2;
                    seeds[i].SeedSprite.renderer.material.mainTexture = seeds[i].StatusSprites[seeds[i].currentStatus];
                    seeds[i].EnterNextStatus();
                }
            }

            Tutorial.instance.NextTutorial();
        }
    }

    void completeWait_onCompleteE()
    {
        GameControl.GameResume();
        GameControl.EnableReceivingInput();
    }

    void RipeningAgent_onRipeningAgentE()
    {
        Complete();
    }

    IEnumerator Prompt()
    {
        GameControl.GameResume();
        Main.Current.Tutorial_ShowUI();
        yield return new WaitForSeconds(3.5f);
        GameControl.GameParuse();

        Vector3 scPos = Camera.main.WorldToScreenPoint(child.transform.position);
        Vector3 promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptBox.z = 0f;
        guide1.transform.localScale = Vector3.zero;
        guide1.transform.position = promptBox;
        guide1.SetActive(true);
        iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        Tutorial.instance.ShowSkipPanel();

        float endTime = Time.time + 3;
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
        BoxCollider[] boxs=UINGUI.instance.uiAbilityButtons.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < boxs.Length; i++)
        {
            // The first BoxCollider whose Icon sprite is named RipeningAgent is picked, and its
            // collider is enabled so the button can be pressed. tf is used below without a null
            // check, so such a button must exist.
            if (boxs[i].transform.Find("Icon").GetComponent<UISprite>().spriteName == "RipeningAgent")
            {
                tf = boxs[i].transform;
                boxs[i].enabled = true;
                break;
            }
        }
        scPos = UINGUI.uiCam.WorldToScreenPoint(tf.position);
        // The mask is placed in the mask camera's space with y flattened. The guide uses the UI
        // camera with z flattened.
        Vector3 hollowed = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowed.y = 0f;
        Tutorial.instance.hollowed.transform.position = hollowed;
        Tutorial.instance.hollowed.SetActive(true);

        promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptBox.z = 0f;
        guide2.transform.localScale = Vector3.zero;
        guide2.transform.position = promptBox;
        guide2.SetActive(true);
        iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    private void Complete()
    {
        // Storing levelId as progress makes Show take the skip branch next time.
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, levelId, false);
        guide2.SetActive(false);
        Tutorial.instance.completeWait.SetActive(true);  //   yes, here is true.
    }
}
