/*
 * Runs the tutorial step that teaches tower upgrading. SceneInit blocks tower building, shows the
 * hollowed mask and pops Guide1 over the child object. When the tower info panel opens, input is
 * turned off, the mask and Guide2 move onto the upgrade button, and the sell button is disabled;
 * closing the panel brings Guide1 back. The upgrade event starts CompletePrompt, which shows
 * Guide3 for two seconds or until skipped, then advances the tutorial. Hide turns the sell button
 * back on.
 */
using UnityEngine;
using System.Collections;

public class TutorialUpgradeTower : SceneBase
{
	/// <summary>
	/// Set when the upgrade finishes; after that noOperationPrompt returns at once, so closing the
	/// panel no longer brings Guide1 back.
	/// </summary>
	private bool isComplete = false;
	public GameObject Guide1;
	public GameObject Guide2;
	public GameObject Guide3;
	private CompleteWait completeWait;
	private int levelid = 1;
	private void Awake ()
	{
		// Reads Tutorial.instance, so that singleton must already exist when this component wakes.
		completeWait = Tutorial.instance.completeWait.GetComponent<CompleteWait> ();
	}

	protected override void SceneInit ()
	{
		base.SceneInit ();
		Tutorial.instance.Init ();
		Tutorial.instance.noCreateTower ();
		Tutorial.instance.hollowed.SetActive (true);	
		noOperationPrompt ();
	}

	private void OnEnable ()
	{
		// Added here and removed in OnDisable, so a disabled step ignores tower events.
		GameControl.onTowerInfoE += GameControl_onTowerInfoE;
		GameControl.onTowerUpgradeE += GameControl_onTowerUpgradeE;
	}

	private void OnDisable ()
	{
		GameControl.onTowerInfoE -= GameControl_onTowerInfoE;
		GameControl.onTowerUpgradeE -= GameControl_onTowerUpgradeE;
	}

	private void disableGuide ()
	{
		Guide1.SetActive (false);
		Guide2.SetActive (false);
		Guide3.SetActive (false);
	}

	void GameControl_onTowerInfoE (bool isShow)
	{
		if (isShow) {
			// Input stays off from here until the upgrade event turns it back on.
			GameControl.DisableReceivingInput ();
			UpgradeTower ();
		} else {
			Tutorial.instance.noCreateTower ();
			noOperationPrompt ();
		}
	}

	void noOperationPrompt ()
	{
		if (isComplete) {
			return;
		}
		disableGuide ();
		// Goes from world space through screen space into the UI camera's world space; z is zeroed
		// so the guide sits on the UI plane.
		Vector3 scPos = Camera.main.WorldToScreenPoint (child.transform.position);
		Vector3 promptPos = Tutorial.instance.GetUICamera ().camera.ScreenToWorldPoint (scPos);
		promptPos.z = 0;
		// Starts at zero scale so iTween grows it to full size over 0.3 seconds with easeOutBack's
		// overshoot.
		Guide1.transform.localScale = Vector3.zero;
		Guide1.transform.position = promptPos;
		Guide1.SetActive (true);
		//play action
		iTween.ScaleTo (Guide1, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	void GameControl_onTowerUpgradeE ()
	{
		GameControl.EnableReceivingInput ();
		// StartCoroutine runs CompletePrompt up to its first yield straight away, so input is
		// disabled again before this method returns.
		StartCoroutine (CompletePrompt ());
	}

	IEnumerator CompletePrompt ()
	{
		isComplete = true;
		GameControl.DisableReceivingInput ();
		disableGuide ();
		Tutorial.instance.hollowed.SetActive (false);
		Guide3.transform.localScale = Vector3.zero;
		Guide3.SetActive (true);
		iTween.ScaleTo (Guide3, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		Tutorial.instance.ShowSkipPanel ();
		// Waits two seconds of Time.time, so starting at 10 it ends on the first frame after 12;
		// isSkip pulls endTime to now and ends the loop early.
		float endTime = Time.time + 2f;
		while (Time.time <= endTime) {
			if (isSkip) {
				endTime = Time.time;
			}
			yield return null;
		}
		// Cleared so the next wait isn't cut short.
		isSkip = false;
		Tutorial.instance.HideSkipPanel ();
		Guide3.SetActive (false);
		Tutorial.instance.NextTutorial ();
	}

	void UpgradeTower ()
	{
		if (GameControl.selectedTower != null) {
			Transform buttonUpgrade = UINGUI.instance.uiTowerInfo.gameObject.transform.FindChild ("ButtonUpgrade");
			Vector3 scPos = UINGUI.uiCam.WorldToScreenPoint (buttonUpgrade.position);
			Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint (scPos);
			hollowedPos.y = 0;
			Tutorial.instance.hollowed.transform.position = hollowedPos;
			// Disabled so upgrading is the only action offered; Hide enables it again.
			Transform buttonCancel = UINGUI.instance.uiTowerInfo.transform.FindChild ("ButtonSell");
			if (buttonCancel != null) {
				buttonCancel.GetComponent<UIButton> ().enabled = false;
			}
			disableGuide ();
			Guide2.transform.localScale = Vector3.zero;
			Vector3 promptPos = Tutorial.instance.GetUICamera ().camera.ScreenToWorldPoint (scPos);
			promptPos.z = 0;
			Guide2.transform.position = promptPos;
			Guide2.SetActive (true);
			//play action
			iTween.ScaleTo (Guide2, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
	}

	public override void Hide ()
	{
		base.Hide ();
		Transform buttonCancel = UINGUI.instance.uiTowerInfo.transform.FindChild ("ButtonSell");
		if (buttonCancel != null) {
			buttonCancel.GetComponent<UIButton> ().enabled = true;
		}
	}

}
