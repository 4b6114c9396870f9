/*
 * Guides the player on the level map to press the third level button. Awake finds the NGUI root,
 * the tool panel, levelbtn_3's LevelSelect and the main camera's CameraHorizontalMove by name.
 * LevelInit starts ChowhoundPrompt, which freezes camera movement, waits 0.3 s, puts the hollowed
 * mask and guide1 over currentLevelBtn_3 and moves the button to z −1. Selecting that level undoes
 * all of this, calls SetMenu(1) and saves levelId as progress. Show moves straight to the next
 * tutorial when progress already reaches levelId.
 */
using UnityEngine;
using System.Collections;

public class TutorialLevel : LevelBase
{
    public GameObject guide1;
    private LevelSelect tfLevel;
    private ToolButtonPanel toolButtonPanel;
    private GameObject levelButtons;
    private GameObject ngui;
    private int levelId = 1;
    private CameraHorizontalMove cameraMove;
    void Awake()
    {
        ngui = GameObject.Find("NGUI");
        toolButtonPanel = ngui.transform.Find("ToolPanel").GetComponent<ToolButtonPanel>();
        levelButtons = GameObject.Find("LevelButtons");
        tfLevel = levelButtons.transform.Find("levelbtn_3").GetComponent<LevelSelect>();
        cameraMove = GameObject.Find("Main Camera").GetComponent<CameraHorizontalMove>();
    }

    protected override void LevelInit()
    {
        base.LevelInit();
        Tutorial.instance.Init();
        StartCoroutine(ChowhoundPrompt());
    }

    public override void Show()
    {
        int current = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);
        // Saved progress is compared with levelId 1. A value of 0 shows the lesson, and 1 or more
        // skips it.
        if (current < levelId)
        {
            base.Show();
        }
        else
        {
            Tutorial.instance.NextTutorial();
        }
    }
    void OnEnable()
    {
        tfLevel.onLevelSelectE += tfLevel_onLevelSelectE;
    }

    void OnDisable()
    {
        tfLevel.onLevelSelectE -= tfLevel_onLevelSelectE;
    }

    void tfLevel_onLevelSelectE()
    {
        guide1.SetActive(false);
        Tutorial.instance.hollowed.SetActive(false);
        // Hides the mask's parent object as well as the mask itself.
        Tutorial.instance.hollowed.transform.parent.gameObject.SetActive(false);
        // Restores z to 0, undoing the −1 set at the end of ChowhoundPrompt.
        tfLevel.transform.position = new Vector3(tfLevel.transform.position.x, tfLevel.transform.position.y, 0f);
        Global.Player.SetMenu(1);
        cameraMove.EnableMove();
        Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, levelId, false);
    }

    IEnumerator ChowhoundPrompt()
    {
        // The camera stays locked until the level is selected, so the highlighted button stays
        // under the mask.
        cameraMove.DisableMove();

        yield return new WaitForSeconds(0.3f);

        Transform tfcurrentLevel = tfLevel.transform.Find("currentLevelBtn_3");
        Vector3 scPos = Camera.main.WorldToScreenPoint(tfcurrentLevel.position);
        Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
        hollowedPos.y = 0f;
        Tutorial.instance.hollowed.transform.position = hollowedPos;
        Tutorial.instance.hollowed.SetActive(true);

        Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
        promptPos.z = 0f;
        guide1.transform.localScale = Vector3.zero;
        guide1.transform.position = promptPos;
        guide1.SetActive(true);
        iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        // While it is highlighted, the button sits at z −1; tfLevel_onLevelSelectE returns it to
        // 0.
        tfLevel.transform.position = new Vector3(tfLevel.transform.position.x, tfLevel.transform.position.y, -1f);
    }
}
