/*
 * Tutorial step that lets play run briefly, then pauses and points out the furthest-advanced
 * creep, then a tower near the tutorial's build platform. SceneInit hides the mask camera, blocks
 * input and starts Focus, which runs the whole sequence and at the end restores input and advances
 * the tutorial.
 */
using UnityEngine;
using System.Collections;

public class SeedRevelation : SceneBase {
	public GameObject guide1;
	public GameObject guide2;

	protected override void SceneInit(){
		base.SceneInit ();
		Tutorial.instance.maskCamera.gameObject.SetActive (false);
		GameControl.DisableReceivingInput ();
		StartCoroutine (Focus ());
	}

	private void disableGuide(){
		guide1.SetActive (false);
		guide2.SetActive (false);
	}

	public override void Show ()
	{
		int count = Global.Player.GetPlayerDataQuantityByKey (PlayerDataType.Tutorial, (int)tutorialType);
		// Counts 0 and 1 show the step; 2 or more moves straight on to the next tutorial.
		if (count < 2) {
			base.Show ();
		} else {
			Tutorial.instance.NextTutorial();
		}
	}

	IEnumerator Focus(){
		GameControl.GameResume ();
		GameControl.gameControl.IsTutorial = false;
		// Counts five seconds of unpaused play: on pause the remaining time is held in TagTime and
		// endTime slides forward, so 2 s left at pause means 2 s more after resuming.
		float endTime = Time.time + 5;
		float TagTime = 0;
		while (Time.time < endTime) {
			if (GameControl.IsPause ()) {
				if (TagTime == 0) {
					TagTime = endTime - Time.time;
				}
				endTime = Time.time + TagTime;
			} else {
				TagTime = 0;
			}
			yield return null;
		}
		Tutorial.instance.maskCamera.gameObject.SetActive (true);
		GameControl.GameParuse ();
		GameControl.gameControl.IsTutorial = true;
		GameControl.gameControl.disableOperation = DisableOperation.Tower;
		float distance = 0;
		UnitCreep focusCreep = null;
		// Picks the creep with the greatest distance moved; with no creeps, or none that has
		// moved, guide1 stays hidden.
		foreach(UnitCreep creep in GameControl.GetAllCreep()){
			if(creep.GetDistanceMoved()>distance){
				distance = creep.GetDistanceMoved();
				focusCreep = creep;
			}
		}
		Vector3 promptBox;
		if(focusCreep != null){
			Vector3 scpos = Camera.main.WorldToScreenPoint(focusCreep.transform.position);
			guide1.transform.localScale = Vector3.zero;
			guide1.SetActive (true);
			// Converts the creep's main-camera screen point into UI camera world space so the hint
			// sits over it, with z flattened to the UI plane.
			promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(scpos);
			promptBox.z = 0;
			guide1.transform.position = promptBox;
			iTween.ScaleTo(guide1, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
		Tutorial.instance.ShowSkipPanel ();
		endTime = Time.time + 3;
		while (Time.time <= endTime) {
			// Skipping ends the wait on this frame; isSkip is cleared afterward so the next wait
			// starts fresh.
			if(isSkip){
				endTime = Time.time;
			}
			yield return null;
		}
		isSkip = false;
		Tutorial.instance.HideSkipPanel ();
		guide1.SetActive (false);
		guide2.transform.localScale = Vector3.zero;
		guide2.SetActive (true);
		NodeCell[] nodeList = BuildManager.buildManager.node.GetNodeGraph();
		NodeCell cell = null;
		distance = 0;
		foreach(UnitTower tower in GameControl.GetAllTower()){
			// Each tower is snapped to its nearest graph node, and the node closest to the
			// tutorial platform wins; distance 0 means nothing is picked yet.
			NodeCell towerNode = RouteNode.GetNearestNode(tower.thisT.position, nodeList, 0);
			float dis = Vector3.Distance(child.transform.position, towerNode.pos);
			if(distance == 0){
				distance = dis;
				cell = towerNode;
			}else if(dis < distance){
				distance = dis;
				cell = towerNode;
			}
		}
		// With no tower built (the level's cannon sold), cell stays null and no second hint is shown.
		if(cell != null){
			Vector3 pos = Camera.main.WorldToScreenPoint(cell.pos);
			promptBox = Tutorial.instance.GetUICamera().camera.ScreenToWorldPoint(pos);
			promptBox.z = 0;
			guide2.transform.position = promptBox;
			iTween.ScaleTo(guide2, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
		Tutorial.instance.ShowSkipPanel ();
		endTime = Time.time + 5;
		while (Time.time <= endTime) {
			if(isSkip){
				endTime = Time.time;
			}
			yield return null;
		}
		isSkip = false;
		Tutorial.instance.HideSkipPanel ();
		guide2.SetActive (false);
		GameControl.EnableReceivingInput ();
		GameControl.gameControl.IsTutorial = false;
		GameControl.gameControl.disableOperation = DisableOperation.No;
		Tutorial.instance.maskCamera.gameObject.SetActive (false);
		Tutorial.instance.NextTutorial ();		
	}
}
