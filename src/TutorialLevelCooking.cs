/*
 * Guides the player through buying missing ingredients, starting a dish and finishing it, all
 * driven by FoodCookingPanel's static events. onCookingFoodE caches the panel, locks the exit,
 * depot and gold colliders, and turns off every visible buy button. FoodMaterialContent then
 * re-enables and points at only the first short ingredient. After each purchase the scan runs
 * again; once nothing is short, ReadyCook points at the start button. Starting hides the overlay,
 * and completing runs CompletePrompt, which unlocks the panel, saves tutorialTag as progress and
 * advances the tutorial.
 */
using UnityEngine;
using System.Collections;

///<summary>
///关卡引导_烹饪
///</summary>
public class TutorialLevelCooking : LevelBase 
{
	/// <summary>
	/// guide1 serves ingredient slots 0 and 1, guide2 slot 2, guide3 slot 3, guide4 the start
	/// button and guide5 the completion step.
	/// </summary>
	public GameObject guide1;
	public GameObject guide2;
	public GameObject guide3;
	public GameObject guide4;
	public GameObject guide5;

	private GameObject ngui;
	/// <summary>
	/// Set only in the onCookingFoodE handler; the purchase handler and CompletePrompt read it, so
	/// that event must come first.
	/// </summary>
	private FoodCookingPanel foodCooking;
	private Transform foodCookingPlan;
	private Camera levelCamera;

	private int currentLevel = 4;  //引导关卡
	/// <summary>
	/// Written to player data as this tutorial's progress when CompletePrompt finishes.
	/// </summary>
	private int tutorialTag = 3;  //结束标记

	/// <summary>
	/// Looks up the UI root, its UI camera and the FoodCooking node once, before any handler needs
	/// them.
	/// </summary>
	private void Awake()
	{
		ngui = GameObject.Find("NGUI");
		levelCamera = ngui.GetComponentInChildren<UICamera>().camera;
		foodCookingPlan = ngui.transform.Find("FoodCooking");
	}

	protected override void LevelInit()
	{
		base.LevelInit();
		//UI初始化
		Tutorial.instance.Init();
	}

	private void OnEnable()
	{
		FoodCookingPanel.onCookingFoodE += FoodCookingPanel_onCookingFoodE;
		FoodCookingPanel.onBuyMaterialE += FoodCookingPanel_onBuyMaterialE;
		FoodCookingPanel.onCompleteCookingFoodE += FoodCookingPanel_onCompleteCookingFoodE;
		FoodCookingPanel.onStartCookingFoodE += FoodCookingPanel_onStartCookingFoodE;
	}

	private void OnDisable()
	{
		FoodCookingPanel.onCookingFoodE -= FoodCookingPanel_onCookingFoodE;
		FoodCookingPanel.onBuyMaterialE -= FoodCookingPanel_onBuyMaterialE;
		FoodCookingPanel.onCompleteCookingFoodE -= FoodCookingPanel_onCompleteCookingFoodE;
		FoodCookingPanel.onStartCookingFoodE -= FoodCookingPanel_onStartCookingFoodE;
	}

	/// <summary>
	/// Hides the mask hole and all five prompts so at most one prompt shows after the next
	/// placement.
	/// </summary>
	private void disableGuide()
	{
		Tutorial.instance.hollowed.SetActive(false);
		guide1.SetActive(false);
		guide2.SetActive(false);
		guide3.SetActive(false);
		guide4.SetActive(false);
		guide5.SetActive(false);
	}

	/// <summary>
	/// Locks exit, depot and gold so the player stays in the panel; CompletePrompt re-enables these
	/// three colliders. CheckFoodMaterial turns off all buy buttons before FoodMaterialContent
	/// re-enables just one.
	/// </summary>
	private void FoodCookingPanel_onCookingFoodE()
	{
		foodCooking = ngui.GetComponentInChildren<FoodCookingPanel>();
		Transform tfExit = foodCooking.transform.Find("ExitButton");
		tfExit.GetComponent<BoxCollider>().enabled = false;
		Transform tfDepot = foodCooking.transform.Find("DepotButton");
		tfDepot.GetComponent<BoxCollider>().enabled = false;
		Transform tfGold = foodCooking.transform.Find("Gold");
		tfGold.GetComponent<BoxCollider>().enabled = false;
		CheckFoodMaterial();
		this.FoodMaterialContent();
	}

	/// <summary>
	/// Rescans after a purchase, so the prompt moves to the next slot whose buy button is still
	/// active, or to the start button when none is.
	/// </summary>
	private void FoodCookingPanel_onBuyMaterialE()
	{
		this.FoodMaterialContent();
	}

	private void FoodCookingPanel_onStartCookingFoodE()
	{
		guide4.SetActive(false);
		Tutorial.instance.hollowed.SetActive(false);
		// Hides the whole mask overlay while cooking; CompletePrompt turns the parent back on.
		Tutorial.instance.hollowed.transform.parent.gameObject.SetActive(false);
	}

	private void FoodCookingPanel_onCompleteCookingFoodE()
	{
		StartCoroutine(CompletePrompt());
	}

	private IEnumerator CompletePrompt()
	{
		Tutorial.instance.hollowed.transform.parent.gameObject.SetActive(true);
		guide5.SetActive(true);
		ToolButtonPanel toolButton = ngui.transform.Find("ToolPanel").GetComponent<ToolButtonPanel>();
		int menuid = Global.Player.GetMenuId();
		// Calls OnMenu before the wait; OnShowMenu follows after the later 4-second pause.
		toolButton.OnMenu();
		//出现跳过
		Tutorial.instance.ShowSkipPanel();
		// Waits 3 s or until skipped, then clears the skip flag, as in the cook tutorial.
		float endTime = Time.time + 3f;
		while(Time.time <= endTime)
		{
			if(this.isSkip) {
				endTime = Time.time;
			}
			yield return null;
		}
		this.isSkip = false;
		Tutorial.instance.HideSkipPanel();
		guide5.SetActive(false);
		Tutorial.instance.hollowed.transform.parent.gameObject.SetActive(false);
		// Unlocks the colliders locked in the onCookingFoodE handler.
		Transform tfExit = foodCooking.transform.Find("ExitButton");
		tfExit.GetComponent<BoxCollider>().enabled = true;
		Transform tfDepot = foodCooking.transform.Find("DepotButton");
		tfDepot.GetComponent<BoxCollider>().enabled = true;
		Transform tfGold = foodCooking.transform.Find("Gold");
		tfGold.GetComponent<BoxCollider>().enabled = true;
		yield return new WaitForSeconds(4f);
		ToolButtonPanel toolPanel = ngui.transform.Find("ToolPanel").GetComponent<ToolButtonPanel>();
		toolPanel.OnShowMenu();
		// Saves progress before NextTutorial so the stored tag reaches tutorialTag.
		Global.Player.SetPlayerData(PlayerDataType.Tutorial, (int)tutorialType, tutorialTag, false);
		Tutorial.instance.NextTutorial();
	}

	///<summary>
	///原料不足, 采购引导
	///</summary>
	private void CheckFoodMaterial()
	{
		// Only active slots that show an active BuyButton are locked; a visible buy button marks a
		// short ingredient.
		for(int i = 0; i < foodCooking.UIFoodMaterialContent.transform.childCount; i++)
		{
			GameObject materinalNode = foodCooking.UIFoodMaterialContent.transform.GetChild(i).gameObject;
			if(materinalNode.activeSelf)
			{
				UIButton buyButton = materinalNode.transform.Find("BuyButton").GetComponent<UIButton>();
				if(buyButton != null && buyButton.gameObject.activeSelf)  //原料不足, 才会出现按钮
				{
					buyButton.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
	}

	private void RestoreFoodMaterial()
	{
		for(int i = 0; i < foodCooking.UIFoodMaterialContent.transform.childCount; i++)
		{
			GameObject materinalNode = foodCooking.UIFoodMaterialContent.transform.GetChild(i).gameObject;
			if(materinalNode.activeSelf)
			{
				UIButton buyButton = materinalNode.transform.Find("BuyButton").GetComponent<UIButton>();
				if(buyButton != null)  //原料不足, 才会出现按钮
				{
					BoxCollider box = buyButton.GetComponent<BoxCollider>();
					if(!box.enabled)
					{
						box.enabled = true;
					}
				}
			}
		}
	}

	///<summary>
	///食材采购指引
	///</summary>
	private void FoodMaterialContent()
	{
		disableGuide();
		bool exist = false;
		// Example: slot 0 active with its buy button hidden and slot 1 showing one; slot 1 is
		// enabled, guide1 is placed on it, and the loop stops.
		for(int i = 0; i < foodCooking.UIFoodMaterialContent.transform.childCount; i++)
		{
			GameObject materinalNode = foodCooking.UIFoodMaterialContent.transform.GetChild(i).gameObject;
			if(materinalNode.activeSelf)
			{
				UIButton buyButton = materinalNode.transform.Find("BuyButton").GetComponent<UIButton>();
				if(buyButton != null && buyButton.gameObject.activeSelf)  //原料不足, 才会出现按钮
				{
					exist = true;
					//购买按钮
					buyButton.GetComponent<BoxCollider>().enabled = true;
					FoodMaterialPrompt(i, buyButton.transform.position);
					break;  //只检测一种食材, 指引
				}
			}
		}

		// No short ingredient was found, so guidance moves to the start button.
		if(!exist)
		{
			StartCoroutine(ReadyCook());
		}
	}

	///<summary>
	///食材不足引导
	///</summary>
	private void FoodMaterialPrompt(int material, Vector3 worldPos)
	{
		
		// The same conversion as the cook tutorial: level camera to screen, then to the UI camera
		// for the prompt and the mask camera for the hole.
		Vector3 scPos = levelCamera.WorldToScreenPoint(worldPos);
		Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;
		Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
		hollowedPos.y = 0;
		// Slot index picks the prompt; an index above 3 shows no prompt and leaves the hole hidden
		// after disableGuide.
		switch(material)
		{
		case 0:
			guide1.transform.localScale = Vector3.zero;
			guide1.transform.position = promptPos;
			guide1.SetActive(true);
			iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			Tutorial.instance.hollowed.transform.position = hollowedPos;
			Tutorial.instance.hollowed.SetActive(true);
			break;
		case 1:
			guide1.transform.localScale = Vector3.zero;
			guide1.transform.position = promptPos;
			guide1.SetActive(true);
			iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			Tutorial.instance.hollowed.transform.position = hollowedPos;
			Tutorial.instance.hollowed.SetActive(true);
			break;
		case 2:
			guide2.transform.localScale = Vector3.zero;
			guide2.transform.position = promptPos;
			guide2.SetActive(true);
			iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			Tutorial.instance.hollowed.transform.position = hollowedPos;
			Tutorial.instance.hollowed.SetActive(true);
			break;
		case 3:
			guide3.transform.localScale = Vector3.zero;
			guide3.transform.position = promptPos;
			guide3.SetActive(true);
			iTween.ScaleTo(guide3, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			Tutorial.instance.hollowed.transform.position = hollowedPos;
			Tutorial.instance.hollowed.SetActive(true);
			break;
		}
	}

	private IEnumerator ReadyCook()
	{
		// Pauses 0.3 s before placing guide4 on Cooking/StartButton.
		yield return new WaitForSeconds(0.3f);
		Transform tfStartButton = foodCookingPlan.Find("Cooking/StartButton");
		Vector3 scPos = levelCamera.WorldToScreenPoint(tfStartButton.transform.position);
		Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;
		guide4.transform.localScale = Vector3.zero;
		guide4.transform.position = promptPos;
		guide4.SetActive(true);
		iTween.ScaleTo(guide4, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
		hollowedPos.y = 0;
		Tutorial.instance.hollowed.SetActive(true);
		Tutorial.instance.hollowed.transform.position = hollowedPos;
	}
}
