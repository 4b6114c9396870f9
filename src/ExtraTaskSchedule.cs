/*
 * Guides the player to the in-game task button and ties that step to the clock wait. SceneInit
 * blocks input and starts a coroutine that lets the game run for 3.5 s, then pauses it and
 * highlights the task button. Showing the task tip saves progress 3 and enables the CompleteWait
 * object. Its completion event hides the tip and resumes play, and CompleteWait then advances the
 * tutorial.
 */
using UnityEngine;
using System.Collections;

public class ExtraTaskSchedule : SceneBase
{
	public GameObject guide1;

	private TaskTip taskTip ;
	private CompleteWait completeWait;
	private int levelId = 3;

	void Awake ()
	{
		// Awake runs before OnEnable, so completeWait is ready when the handlers are attached.
		completeWait = Tutorial.instance.completeWait.GetComponent<CompleteWait>();
	}

	protected override void SceneInit () {
		base.SceneInit ();
		Tutorial.instance.Init();
		GameControl.DisableReceivingInput();
		StartCoroutine(ChowhoundPrompt());
	}

	public override void Show () {
		int tutorialProgress =  Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);

		// levelId doubles as the progress value: below 3 the step runs, otherwise it is skipped.
		if (tutorialProgress < levelId)
		{
			base.Show ();
		}
		else
		{
			Tutorial.instance.NextTutorial();
		}

	}

	void OnEnable ()
	{
		taskTip = UINGUI.instance.transform.Find("Camera/Panel/TaskTip").GetComponent<TaskTip>();
		taskTip.OnShowTaskE += taskTip_OnShowTaskE;
		completeWait.onCompleteE += completeWait_onCompleteE;

	}

	void OnDisable ()
	{
		taskTip.OnShowTaskE -= taskTip_OnShowTaskE;
		completeWait.onCompleteE -= completeWait_onCompleteE;
	}

	void completeWait_onCompleteE ()
	{
		taskTip.Hide();
		GameControl.GameResume();
	}

	void taskTip_OnShowTaskE ()
	{
		CompletePrompt();
	}

	void CompletePrompt()
	{
		Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, levelId, false);
		guide1.SetActive(false);
		Tutorial.instance.completeWait.SetActive(true);
	}

	IEnumerator ChowhoundPrompt()
	{
		GameControl.gameControl.IsTutorial = false;
		GameControl.GameResume();
		// Only the mask's parent is shown here; the hollowed mask itself stays hidden until it has
		// been moved over the button.
		Tutorial.instance.hollowed.transform.parent.gameObject.SetActive(true);
		yield return new WaitForSeconds(3.5f);
		GameControl.GameParuse();
		GameControl.gameControl.IsTutorial = true;
		Transform tfTask =UINGUI.instance.uiHUD.transform.Find("Center/AnchorBottomLeft/TaskButton");
		Vector3 scPos = UINGUI.uiCam.WorldToScreenPoint(tfTask.position);
		Vector3 hollowed = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
		hollowed.y = 0;
		Tutorial.instance.hollowed.transform.position  = hollowed;
		Tutorial.instance.hollowed.SetActive(true);

		Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;

		guide1.transform.localScale = Vector3.zero;
		guide1.transform.position = promptPos;
		guide1.SetActive(true);
		iTween.ScaleTo(guide1,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype", iTween.EaseType.easeOutBack));

		//这样对于HUD上的UIBUTTON
		tfTask = UINGUI.instance.transform.Find("Camera/Panel/ScHUD/Center/AnchorBottomLeft/TaskButton");
		tfTask.GetComponent<UIButton>().enabled = true;
	}

}
