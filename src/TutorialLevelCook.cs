/*
 * Runs a two-step cooking tutorial on the level's cook panel. Show first checks the player's last
 * level and stored tutorial progress, and goes on only while the cook panel is open and showing.
 * LevelInit then turns off the cook button's collider and starts ChowhoundPrompt. That coroutine
 * points at the food sprite for three seconds or until skipped, then moves the mask hole and
 * second prompt onto the cook button and turns its collider back on. Pressing the cook button
 * raises the panel's static event, which hides the prompt and advances the tutorial.
 */
using UnityEngine;
using System.Collections;

///<summary>
///关卡引导_烹饪
///</summary>
public class TutorialLevelCook : LevelBase 
{

	/// <summary>
	/// Prompt placed over the panel's FoodSprite in the first step.
	/// </summary>
	public GameObject guide1;
	/// <summary>
	/// Prompt placed over the cook button in the second step; CompletePrompt hides it.
	/// </summary>
	public GameObject guide2;

	private GameObject ngui;
	private Transform cookButton;
	private Transform levelCookPanel;
	private Camera levelCamera;

	private bool isShow = false;  //显示
	/// <summary>
	/// Show runs the tutorial only when the player's last level equals this value.
	/// </summary>
	private int currentLevel = 4;  //引导关卡
	/// <summary>
	/// Stored tutorial progress must be below this value for Show to continue.
	/// </summary>
	private int tutorialTag = 3;  //结束标记

	/// <summary>
	/// Looks up the panel, camera and cook button by name under the "NGUI" object; Show calls it
	/// before anything else, so these fields are filled before the prompts use them. With no
	/// panel the cook button stays unset, and Show hides the tutorial.
	/// </summary>
	private void Init()
	{
		ngui = GameObject.Find("NGUI");
		levelCamera = ngui.GetComponentInChildren<UICamera>().camera;
		levelCookPanel = ngui.transform.Find("LevelCookPanel");
		if(levelCookPanel != null)
			cookButton = levelCookPanel.Find("CookButton");
	}

	/// <summary>
	/// Reads cookButton, which only Init sets, so Show must have run first. The collider stays off
	/// until ChowhoundPrompt reaches the cook button.
	/// </summary>
	protected override void LevelInit()
	{
		base.LevelInit();
		//UI初始化
		Tutorial.instance.Init();
		//禁用煮
		cookButton.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(ChowhoundPrompt());
	}

	/// <summary>
	/// Subscribes and unsubscribes in pairs, so the static event reaches this object only while it
	/// is enabled.
	/// </summary>
	private void OnEnable()
	{
		LevelCookPanel.onCookButtonE += LevelInfoPanel_onCookButtonE;
	}

	private void OnDisable()
	{
		LevelCookPanel.onCookButtonE -= LevelInfoPanel_onCookButtonE;
	}

	///<summary>
	///Rest BaseClass
	///</summary>
	public override void Show()
	{
		Init();
		if(levelCookPanel == null || levelCookPanel.gameObject.activeSelf == false)
		{
			Tutorial.instance.Hide();
			return;
		}
		int level = Global.Player.GetPlayerLastLevel();
		int tag = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Tutorial, (int)tutorialType);

		LevelCookPanel levelCookPanelComponent = levelCookPanel.GetComponent<LevelCookPanel>();
		// Example: last level 4 and stored tag 2 continue; tag 3 or any other level hides the
		// tutorial.
		if(level == currentLevel && tag < tutorialTag)
		{
			// If the panel is not showing, nothing is shown or hidden.
			if(levelCookPanelComponent.IsPanelShow())
				base.Show();
		}
		else
		{
			Tutorial.instance.Hide();
		}
	}

	private void disableGuide()
	{
		guide1.SetActive(false);
		guide2.SetActive(false);
	}

	private void LevelInfoPanel_onCookButtonE()
	{
		CompletePrompt();
	}

	///<summary>
	///食客引导
	///</summary>
	private IEnumerator ChowhoundPrompt()
	{
		//食客引导
		Transform tfFood = levelCookPanel.Find("FoodSprite");
		// Maps the sprite from the level camera to screen space, then into the mask camera for the
		// hole and into the tutorial UI camera for the prompt. Each drops one axis so it lies on
		// its own plane.
		Vector3 scPos = levelCamera.WorldToScreenPoint(tfFood.position);
		Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
		hollowedPos.y = 0;
		Tutorial.instance.hollowed.transform.position = hollowedPos;
		Vector3 promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;
		// Starts at zero scale, then tweens to full size over 0.3 s with an overshooting ease.
		guide1.transform.localScale = Vector3.zero;
		guide1.transform.position = promptPos;
		guide1.SetActive(true);
		iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		//出现跳过
		Tutorial.instance.ShowSkipPanel();
		// Waits up to 3 s. A skip pulls endTime to now, so the loop ends on the next frame.
		float endTime = Time.time + 3f;
		while(Time.time <= endTime)
		{
			if(this.isSkip) {
				endTime = Time.time;
			}
			yield return null;
		}
		// Clears the skip flag so a later wait is not cut short.
		this.isSkip = false;
		Tutorial.instance.HideSkipPanel();
		guide1.SetActive(false);

		Tutorial.instance.hollowed.SetActive(true);
		//煮按钮引导
		Transform tfCookButton = levelCookPanel.Find("CookButton");
		scPos = levelCamera.WorldToScreenPoint(tfCookButton.position);
		hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(scPos);
		hollowedPos.y = 0;
		Tutorial.instance.hollowed.transform.position = hollowedPos;
		promptPos = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scPos);
		promptPos.z = 0;
		guide2.transform.localScale = Vector3.zero;
		guide2.transform.position = promptPos;
		guide2.SetActive(true);
		// The button becomes clickable only once its prompt is shown.
		iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		//启用煮
		cookButton.GetComponent<BoxCollider>().enabled = true;
	}

	private void CompletePrompt()
	{
		guide2.SetActive(false);
		Tutorial.instance.hollowed.SetActive(false);
		Tutorial.instance.NextTutorial();
	}

}
