/*
 * Walks the player through the level info panel in three prompts: the task item, the reward panel,
 * then the start button. Show checks the panel, the level and saved progress before starting the
 * step. LevelInit turns off the close and start button colliders and runs the prompt coroutine.
 * The start button's static event then ends the step by saving progress 2 and moving to the next
 * tutorial.
 */
using UnityEngine;
using System.Collections;

public class ExtraTask : LevelBase {
	public GameObject guide1;
	public GameObject guide2;
	public GameObject guide3;

	private GameObject ngui;

	private Camera levelCamera;
	private LevelInfoPanel		levelInfoPanel;
	private Transform startButton;
	private int currentLevel = 3;
	private int tutorialTag = 2;

	/// <summary>
	/// Uses levelInfoPanel and startButton from Init, which Show calls, so Show must have run
	/// first.
	/// </summary>
	protected override void LevelInit () {
		base.LevelInit ();
		Tutorial.instance.Init();
		BoxCollider closeBtn =levelInfoPanel.transform.Find("CloseButton").GetComponent<BoxCollider>();
		closeBtn.enabled = false;

		BoxCollider startCollider = startButton.GetComponent<BoxCollider>();
		startCollider.enabled = false;

		StartCoroutine(ChowhoundPrompt());
	}

	private void Init () {
		ngui = GameObject.Find("NGUI");
		levelInfoPanel = ngui.transform.Find("LevelInfoPanel").GetComponent<LevelInfoPanel>();
		levelCamera = ngui.GetComponentInChildren<UICamera>().camera;
		startButton = levelInfoPanel.transform.Find("StartButton");
	} 

	public override void Show () {
		Init();
		int tutorialProgress =  Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);

		if (levelInfoPanel.IsPanelShow())
		{
			// Runs only for level 3 while saved progress is below 2; any other shown level skips
			// this step, and a hidden panel hides the tutorial.
			if (levelInfoPanel.levelid == currentLevel && tutorialProgress < tutorialTag )
			{
				base.Show ();
			}
			else
			{
				Tutorial.instance.NextTutorial();
			}
		}
		else
		{
			Tutorial.instance.Hide();
		}
	
	}

	void OnEnable () {
		LevelInfoPanel.onStartButtonE += levelInfoPanel_onStartButtonE;
	}

	void OnDisable () {
		// The event is static, so without this it would keep calling this object after it is
		// disabled.
		LevelInfoPanel.onStartButtonE -= levelInfoPanel_onStartButtonE;
	}

	void levelInfoPanel_onStartButtonE ()
	{
		CompletePrompt();
	}

	IEnumerator ChowhoundPrompt()
	{
		Transform tfTask = levelInfoPanel.transform.Find("TaskPanel/Item0");
		// Maps the item from the level camera to screen space and back into the tutorial camera's
		// world, so the prompt lands over it.
		Vector3 scPos = levelCamera.WorldToScreenPoint(tfTask.position);
		Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;

		guide1.transform.localScale = Vector3.zero;
		guide1.transform.position = promptPos;
		guide1.SetActive(true);
		iTween.ScaleTo(guide1,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype", iTween.EaseType.easeOutBack));
		Tutorial.instance.ShowSkipPanel();
		// Waits 3 s or until a skip sets endTime to now, which ends the loop on the next frame;
		// isSkip is cleared afterwards so the next wait is not cut short.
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

		Transform tfRewardPane = levelInfoPanel.transform.Find("RewardPanel");
		scPos = levelCamera.WorldToScreenPoint(tfRewardPane.position );
		promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;

		guide2.transform.localScale = Vector3.zero;
		guide2.transform.position = promptPos;
		guide2.SetActive(true);
		iTween.ScaleTo(guide2,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype", iTween.EaseType.easeOutBack));
		Tutorial.instance.ShowSkipPanel();

		endTime = Time.time + 3;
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
		guide2.SetActive(false);

		Tutorial.instance.hollowed.SetActive(true);

		BoxCollider startCollider = startButton.GetComponent<BoxCollider>();
		// The start collider comes back only here, after both earlier prompts, so a click on it
		// cannot end the step before them.
		startCollider.enabled = true;

		scPos = levelCamera.WorldToScreenPoint(startButton.position);
		Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
		hollowedPos.y = 0;
		Tutorial.instance.hollowed.transform.position  = hollowedPos;

		promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;

		guide3.transform.localScale = Vector3.zero;
		guide3.transform.position = promptPos;
		guide3.SetActive(true);
		iTween.ScaleTo(guide3,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype", iTween.EaseType.easeOutBack));
	}

	void CompletePrompt()
	{
		guide3.SetActive(false);
		Tutorial.instance.hollowed.SetActive(false);
		Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, tutorialTag, false);
		Tutorial.instance.NextTutorial();
	}
}
