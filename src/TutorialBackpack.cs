/*
 * Walks the player through selling one material in the backpack panel, but only while the player's
 * last level is currentLevel and the saved tutorial progress for this tutorialType is below
 * tutorialTag; otherwise Show hands straight on to the next tutorial. LevelInit locks the close
 * button and starts showPrompt, which locks every sell button but the first and points the
 * hollowed mask and guide1, then guide2, at that first material. The backpack's sell event runs
 * CompletePrompt once, which saves progress, unlocks the buttons and either moves on at once or
 * shows completeWait. The completeWait event then hides the backpack and opens the tool menu.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Tutoiral背包.
/// </summary>
public class TutorialBackpack : LevelBase
{
		public GameObject guide1;
		public GameObject guide2;
		private GameObject ngui;
		private Transform sellPanel;
		private BackpackPanel backPanel;
		private CompleteWait completeWait;
		private Camera levelCamera;
		/// <summary>
		/// Set by the first sell event so that later sell events do not start CompletePrompt again.
		/// </summary>
		private bool isOnSell;
		/// <summary>
		/// Compared with both the player's last level and the selected level's ID.
		/// </summary>
		private int currentLevel = 5;
		/// <summary>
		/// Saved as the tutorial's progress value when it completes; Show runs the tutorial only
		/// while the stored value is below it.
		/// </summary>
		private int tutorialTag = 4;

		/// <summary>
		/// Unity calls Awake before OnEnable, so backPanel and completeWait are already set when
		/// OnEnable subscribes to their events.
		/// </summary>
		void Awake ()
		{
				Init ();
		}
		/// <summary>
		/// 关卡初始化.
		/// </summary>
		protected override  void LevelInit ()
		{
				base.LevelInit ();
				
				Tutorial.instance.Init ();
		
				Transform tfClose = sellPanel.Find ("CloseButton");
				// The player cannot close the backpack until CompletePrompt turns this collider
				// back on.
				tfClose.GetComponent<BoxCollider> ().enabled = false;
				StartCoroutine (showPrompt ());
				
		}
	
		/// <summary>
		/// 初始化.
		/// </summary>
		void Init ()
		{
				ngui = GameObject.Find ("NGUI");
				// The NGUI camera that draws the backpack, used to project item positions to
				// screen space.
				levelCamera = ngui.GetComponentInChildren<UICamera> ().camera;
				sellPanel = ngui.transform.Find ("Backpack");
				
				backPanel = sellPanel.GetComponent<BackpackPanel> ();
				completeWait = Tutorial.instance.completeWait.GetComponent<CompleteWait> ();
		}
	
		/// <summary>
		/// 显示.
		/// </summary>
		public override void Show ()
		{
				Init ();
				int playerLastLevel = Global.Player.GetPlayerLastLevel ();
				
				int tutorialQuantity = Global.Player.GetPlayerDataQuantityByKey (PlayerDataType.Tutorial, (int)tutorialType);
				// With last level 5 and stored progress 3 the tutorial runs; with progress 4, or
				// any other last level, it is skipped.
				if (playerLastLevel == currentLevel && tutorialQuantity < tutorialTag) {
						if (!sellPanel.gameObject.activeSelf) {
								// When the backpack is closed, it is opened through the tool
								// button only if level 5 is selected and unlocked.
								if (LevelSelect.currentLevelSelect.levelID == currentLevel && LevelSelect.currentLevelSelect.IsUnLocked) {
										ToolButtonPanel.instance.BackpackButtonClick();
										base.Show ();
								} else {
										Tutorial.instance.NextTutorial ();
								}
						}	else {
								base.Show ();
						}
				} else {
						Tutorial.instance.NextTutorial ();
				}
		}

		void OnEnable ()
		{
				// Both handlers are removed in OnDisable, so they fire only while this object is
				// active.
				backPanel.onSellE += backPanel_onSellE;
				completeWait.onCompleteE += completeWait_onCompleteE;
		}

		void OnDisable ()
		{
				backPanel.onSellE -= backPanel_onSellE;
				completeWait.onCompleteE -= completeWait_onCompleteE;
		}
	
		/// <summary>
		/// 点击教导结束的Completed.
		/// </summary>
		private void completeWait_onCompleteE ()
		{
				backPanel.Hide ();
				ToolButtonPanel toolbutton = ngui.transform.Find ("ToolPanel").GetComponent<ToolButtonPanel> ();
				toolbutton.OnShowMenu ();

		}
	
		/// <summary>
		/// 操作出售.
		/// </summary>
		private void backPanel_onSellE ()
		{
		
				// A second sell event would save progress and start the unlock timing twice.
				if (isOnSell) {
						return;
				}
				guide2.SetActive (false);
				Tutorial.instance.hollowed.SetActive (false);
				isOnSell = true;
				StartCoroutine (CompletePrompt ());
		
		}
	
		/// <summary>
		/// 完成Prompt.
		/// </summary>
		private IEnumerator CompletePrompt ()
		{

				ToolButtonPanel.instance.OnMenu ();
			
				// Progress is saved before the waits, so the tutorial counts as done even if the
				// object goes inactive during them.
				Global.Player.SetPlayerData (PlayerDataType.Tutorial, (int)tutorialType, tutorialTag, false);
				yield return new WaitForSeconds (2f);
				Transform tfClose = sellPanel.Find ("CloseButton");
				tfClose.GetComponent<BoxCollider> ().enabled = true;
				UIButton[] sellButtons = sellPanel.Find ("MaterialPanel/Table").GetComponentsInChildren<UIButton> ();
				for (int i=0; i<sellButtons.Length; i++) {
						// Index 0 is skipped because showPrompt never disabled it.
						if (i != 0) {
								sellButtons [i].GetComponent<BoxCollider> ().enabled = true;	
						}
				
				}
				// In the strengthen flow, the backpack closes after one more second and the next
				// tutorial starts; otherwise the player must tap completeWait.
				if (Tutorial.instance.InStrengthen ()) {
						
						yield return new WaitForSeconds (1f);
						backPanel.Hide ();
						Tutorial.instance.NextTutorial ();
				} else {
						Tutorial.instance.completeWait.SetActive (true);
				}


		}
	
		/// <summary>
		/// 显示Prompt.
		/// </summary>
		private IEnumerator showPrompt ()
		{
				UIButton[] sellButtons = sellPanel.Find ("MaterialPanel/Table").GetComponentsInChildren<UIButton> ();
				GameObject material = null;
				// Only the first button stays clickable, and its parent is taken as the material
				// row to highlight.
				for (int i=0; i<sellButtons.Length; i++) {
						if (i != 0) {
								sellButtons [i].GetComponent<BoxCollider> ().enabled = false;	
						} else {
								material = sellButtons [i].transform.parent.gameObject;
						}
				
				}
				Transform materialImg = material.transform.Find ("MaterialSprite");

				Tutorial.instance.hollowed.transform.parent.gameObject.SetActive (true);
				// Positions are read only after this 0.3 second wait.
				yield return new WaitForSeconds (0.3f);
				// The sprite is projected to the screen through levelCamera, then back into world
				// space twice: through maskCamera with y zeroed for the mask, and through the UI
				// camera with z zeroed for guide1.
				Vector3 materialScPos = levelCamera.WorldToScreenPoint (materialImg.position);
				Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint (materialScPos);
				hollowedPos.y = 0f;
				Tutorial.instance.hollowed.transform.position = hollowedPos;
				Tutorial.instance.hollowed.SetActive (true);
				guide1.transform.localScale = Vector3.zero;
				Vector3 boxPos = Tutorial.instance.GetUICamera ().camera.ScreenToWorldPoint (materialScPos);
				boxPos.z = 0f;
				guide1.transform.position = boxPos;
				guide1.SetActive (true);
	
				iTween.ScaleTo (guide1, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				Tutorial.instance.ShowSkipPanel ();
				// Example: started at Time.time 10, the loop ends after 14; a Skip call sets
				// endTime to now, so the loop ends on the next check.
				float endTime = Time.time + 4f;
				while (Time.time <= endTime) {
						if (isSkip) {
								endTime = Time.time;
						}
						yield return null;
				}
				// Cleared so that a later skip wait is not cut short.
				isSkip = false;
				Tutorial.instance.HideSkipPanel ();
				guide1.SetActive (false);
				Transform sellTf = material.transform.Find ("SellButton");
				Vector3 sellPos = levelCamera.WorldToScreenPoint (sellTf.position);
				sellPos = Tutorial.instance.GetUICamera ().camera.ScreenToWorldPoint (sellPos);
				sellPos.z = 0f;
				guide2.transform.localScale = Vector3.zero;
				guide2.transform.position = sellPos;
				guide2.SetActive (true);
				// The mask moves onto the sell button and stays active until the sell event hides
				// it.
				hollowedPos = levelCamera.WorldToScreenPoint (sellTf.position);
				hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint (hollowedPos);
				hollowedPos.y = 0f;
				Tutorial.instance.hollowed.transform.position = hollowedPos;
				iTween.ScaleTo (guide2, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
}
