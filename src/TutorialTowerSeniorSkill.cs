using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial step for a tower's senior skill: the top-level tower on the step's platform is tapped, then its
/// upgrade button, which at the top level boosts the tower with one food. Done once (saved as levelId); skipped with no food.
/// </summary>
public class TutorialTowerSeniorSkill : SceneBase
{
	public GameObject Guide1;
	public GameObject Guide2;
	public GameObject Guide3;
	private int food;
	private bool isComplete;
	private int levelId = 1;

	public override void Show ()
	{
		int current = Global.Player.GetPlayerDataQuantityByKey (PlayerDataType.Tutorial, (int)tutorialType);
		if (current < levelId && TowerVegetable.instance.IsHaveFood ()) {
			base.Show ();
		} else {
			Tutorial.instance.NextTutorial ();
		}
	}

	protected override void SceneInit ()
	{
		base.SceneInit ();
		Tutorial.instance.Init ();
		GameControl.gameControl.IsTutorial = true;
		Tutorial.instance.noCreateTower ();
		Tutorial.instance.hollowed.SetActive (true);
		Prompt (Guide1, Camera.main.WorldToScreenPoint (child.transform.position));
	}

	void OnEnable ()
	{
		GameControl.onTowerInfoE += GameControl_onTowerInfoE;
	}

	void OnDisable ()
	{
		GameControl.onTowerInfoE -= GameControl_onTowerInfoE;
	}

	void GameControl_onTowerInfoE (bool isShow)
	{
		if (isComplete) {
			return;
		}
		if (isShow) {
			// Only the boost can be pressed: world taps are off and the sell button is disabled until Hide.
			GameControl.DisableReceivingInput ();
			food = TowerVegetable.currentVegetable;
			UINGUI.instance.uiTowerInfo.butSell.rootObj.GetComponent<UIButton> ().enabled = false;
			Vector3 pos = UINGUI.uiCam.WorldToScreenPoint (UINGUI.instance.uiTowerInfo.butUpgrade.rootObj.transform.position);
			Vector3 hollowedPos = Tutorial.instance.maskCamera.ScreenToWorldPoint (pos);
			hollowedPos.y = 0;
			Tutorial.instance.hollowed.transform.position = hollowedPos;
			Prompt (Guide2, pos);
		} else {
			GameControl.EnableReceivingInput ();
			// The boost spends a food; closing the panel without it points at the tower again.
			if (TowerVegetable.currentVegetable < food) {
				StartCoroutine (CompletePrompt ());
			} else {
				Tutorial.instance.noCreateTower ();
				Prompt (Guide1, Camera.main.WorldToScreenPoint (child.transform.position));
			}
		}
	}

	void Prompt (GameObject guide, Vector3 screenPos)
	{
		Guide1.SetActive (false);
		Guide2.SetActive (false);
		Vector3 pos = Tutorial.instance.GetUICamera ().camera.ScreenToWorldPoint (screenPos);
		pos.z = 0;
		guide.transform.localScale = Vector3.zero;
		guide.transform.position = pos;
		guide.SetActive (true);
		iTween.ScaleTo (guide, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	IEnumerator CompletePrompt ()
	{
		isComplete = true;
		Global.Player.SetPlayerData (PlayerDataType.Tutorial, (int)tutorialType, levelId, false);
		Guide1.SetActive (false);
		Guide2.SetActive (false);
		Tutorial.instance.hollowed.SetActive (false);
		Guide3.SetActive (true);
		Tutorial.instance.ShowSkipPanel ();
		float endTime = Time.time + 2f;
		while (Time.time <= endTime) {
			if (isSkip) {
				endTime = Time.time;
			}
			yield return null;
		}
		isSkip = false;
		Tutorial.instance.HideSkipPanel ();
		Guide3.SetActive (false);
		Tutorial.instance.NextTutorial ();
	}

	public override void Hide ()
	{
		base.Hide ();
		UINGUI.instance.uiTowerInfo.butSell.rootObj.GetComponent<UIButton> ().enabled = true;
	}
}
