/*
 * Walks the player through the food select panel with three prompts: the food detail sprite, then
 * the icon and the sprite of the first item in the food list grid. Show runs the step only when
 * the last level is 6 and saved progress is below 5, and it presses the food select button first
 * if the panel is closed. LevelInit turns off the close button collider and starts the prompt
 * coroutine. At the end the step either saves progress 5 and advances at once, or enables
 * CompleteWait, whose event closes the panel, restores the menu and saves progress.
 */
using UnityEngine;
using System.Collections;

public class FoodBrowsing : LevelBase {
	public GameObject guide1;
	public GameObject guide2;
	public GameObject guide3;

	private GameObject ngui;
	private Transform foodSelectPanel;
	private RewardWindow 		reward;
	private FoodSelect foodSelect;
	private CompleteWait completeWait;

	private int currentLevel = 6;
	private int tutorialTag = 5;

	private Camera levelCamera;

	protected override void LevelInit () {
		base.LevelInit ();
		Tutorial.instance.Init();
		Transform closeBtn =foodSelectPanel.Find("CloseButton");
		closeBtn.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(showPrompt());
	}

	private void Init () {
		ngui = GameObject.Find("NGUI");
		levelCamera = ngui.GetComponentInChildren<UICamera>().camera;
		foodSelectPanel = ngui.transform.Find("FoodSelect");
		foodSelect = foodSelectPanel.GetComponent<FoodSelect>();
		completeWait = Tutorial.instance.completeWait.GetComponent<CompleteWait>();
	} 

	public override void Show () {
		Init();
		int tutorialQuantity =  Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);
		int playerLastLevel = Global.Player.GetPlayerLastLevel();

		if (playerLastLevel == currentLevel && tutorialQuantity < tutorialTag)
		{
			if (!foodSelect.isShow)
			{
				// With the panel closed, it is opened only when level 6 is the selected and
				// unlocked level; otherwise this step is skipped.
				if (LevelSelect.currentLevelSelect.levelID == currentLevel && LevelSelect.currentLevelSelect.IsUnLocked )
				{
					ToolButtonPanel.instance.FoodSelectButtonClick();
					base.Show ();
				}
				else
				{
					Tutorial.instance.NextTutorial();
				}
			}
			else
			{
				base.Show ();	
			}

		}
		else
		{
			Tutorial.instance.NextTutorial();
		}
	}

	void OnEnable () {
		// completeWait is set by Init, which Show calls, so Show has to run before this component
		// is enabled.
		completeWait.onCompleteE += completeWait_onCompleteE;
	}

	void completeWait_onCompleteE ()
	{
		ToolButtonPanel.instance.OnMenu();
		foodSelect.Hide ();
		
		ToolButtonPanel tfToolPanel = ngui.transform.Find("ToolPanel").GetComponent<ToolButtonPanel>();
		tfToolPanel.OnShowMenu();
		// Progress is saved last, after the panel is hidden and the menu restored.
		Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, tutorialTag, false);
	}

	void OnDisable () {
		completeWait.onCompleteE -= completeWait_onCompleteE;
	}

	IEnumerator showPrompt()
	{
		yield return new WaitForSeconds(0.3f);
		Transform tfFoodSprite = foodSelectPanel.Find("FoodDetailed/FoodSprite");
		Vector3 foodPos = levelCamera.WorldToScreenPoint(tfFoodSprite.position);
		// Screen position from the level camera, mapped into the tutorial camera's world for the
		// prompt; the same screen point feeds the mask camera below.
		Vector3 boxfoodPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(foodPos);
		boxfoodPos.z = 0;

		guide1.transform.localScale = Vector3.zero;
		guide1.SetActive(true);
		guide1.transform.position = boxfoodPos;
		iTween.ScaleTo(guide1,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype", iTween.EaseType.easeOutBack));

		Vector3  hollowedPos=  Tutorial.instance.maskCamera.ScreenToWorldPoint(foodPos);
		hollowedPos.y = 0;
		Tutorial.instance.hollowed.transform.position = hollowedPos;
		Tutorial.instance.hollowed.SetActive(true);



		Tutorial.instance.ShowSkipPanel();
		// E.g. at Time.time 10 the prompt stays until 14, or it ends the frame after a skip sets
		// endTime to the current time.
		float endTime = Time.time + 4;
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

		BoxCollider[] boxCollider = foodSelectPanel.Find("FoodList/Grid").GetComponentsInChildren<BoxCollider>();
		GameObject food = null;

		// The loop stops at index 0, so food is the first collider's object in the grid; an empty
		// grid leaves food null and the Find below throws.
		for (int i = 0 ; i < boxCollider.Length ; i++)
		{
			if ( i == 0 )
			{
				food = boxCollider[i].gameObject;
				break;
			}
		}

		Transform tfFoodIcon = food.transform.Find("FoodIcon");
		foodPos = levelCamera.WorldToScreenPoint(tfFoodIcon.position);
		 hollowedPos=  Tutorial.instance.maskCamera.ScreenToWorldPoint(foodPos);
		hollowedPos.y = 0;
		Tutorial.instance.hollowed.transform.position = hollowedPos;

		boxfoodPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(foodPos);
		boxfoodPos.z = 0;

		guide2.transform.localScale = Vector3.zero;
		guide2.transform.position = boxfoodPos;
		guide2.SetActive(true);
		iTween.ScaleTo(guide2,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype", iTween.EaseType.easeOutBack));
		Tutorial.instance.ShowSkipPanel();

		endTime = Time.time + 4;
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



		Transform tfSprite = food.transform.Find("Sprite");
		foodPos = levelCamera.WorldToScreenPoint(tfSprite.position);
		hollowedPos =  Tutorial.instance.maskCamera.ScreenToWorldPoint(foodPos);
		hollowedPos.y = 0;
		Tutorial.instance.hollowed.transform.position = hollowedPos;

		boxfoodPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(foodPos);
		boxfoodPos.z = 0;

		guide3.transform.localScale = Vector3.zero;
		guide3.transform.position = boxfoodPos;
		guide3.SetActive(true);
		iTween.ScaleTo(guide3,iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype", iTween.EaseType.easeOutBack));
		Tutorial.instance.ShowSkipPanel();

		endTime = Time.time + 4;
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

		guide3.SetActive(false);
		Tutorial.instance.hollowed.SetActive(false);

		Transform tfClose = foodSelectPanel.Find("CloseButton");
		// The close button is turned back on only after all three prompts end.
		tfClose.GetComponent<BoxCollider>().enabled = true;

		yield return new WaitForSeconds(1);
		ToolButtonPanel tfToolPanel = ngui.transform.Find("ToolPanel").GetComponent<ToolButtonPanel>();
		tfToolPanel.OnShowMenu();

		// When InStrengthen returns true the step finishes here; otherwise completion waits for
		// CompleteWait's event, which saves the same progress, and CompleteWait then advances the
		// tutorial.
		if (Tutorial.instance.InStrengthen())
		{
			Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, tutorialTag, false);
			foodSelect.Hide();
			Tutorial.instance.NextTutorial();
		}
		else
		{
			completeWait.gameObject.SetActive(true);
		}
	}
}
