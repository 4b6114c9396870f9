/*
 * Guides the player through creating a seed. SceneInit starts DelaySpawn, which pauses the
 * tutorial until wave ID 4 is reached, restores the UI, tops Cash up to 120 when needed and points
 * guide1 at child. Opening the seed panel locks input and, after a short wait, highlights the
 * button whose label equals seedEnergCost. Closing the panel returns to the guide1 prompt. When a
 * seed is complete, all guides and the mask are hidden and the next tutorial starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 教程Create seed.
/// </summary>
public class TutorialCreateSeed : SceneBase {
	//种子的能量要求
	public int seedEnergCost;
	public GameObject guide1;
	public GameObject guide2;
	public GameObject guide3;
	private int levelid;

	void Awake ()
	{
			levelid = 1;
	}
	
	protected override void SceneInit() {
		base.SceneInit();
          StartCoroutine(DelaySpawn());  
	}
	
	/// <summary>
	/// 延时刷怪.
	/// </summary>
	private IEnumerator DelaySpawn ()
	{
		Tutorial.instance.Pause ();
		
		// Polled once per frame until the wave ID reaches 4.
		while (SpawnManager.GetCurrentWaveID() < 4) {
			yield return null;
		}
	
		UINGUI.instance.HideUI ();
		Main.Current.Tutorial_ShowUI ();
		
		Tutorial.instance.Resume ();
 
		Resource[] resourceList = GameControl.GetResourceList ();	
 
		for (int i=0; i< resourceList.Length; i++) {
			if (resourceList [i].name == "Cash") {
				// Example: with 70 cash and an insufficient-resource result, 50 is gained, giving
				// 120; when the value is already 120 or more, the gain is 0.
				int maxCost = 120;
				if (!GameControl.HaveSufficientResource (new int[] { maxCost })) {
					int cost = 0;
					if (resourceList [i].value < maxCost) {
						cost = maxCost - resourceList [i].value;						
					}
                    GameControl.GainResource (new int[] {cost});				
                }	
				// Only the first resource named Cash is checked.
				break;
			}
		}
		Tutorial.instance.noCreateTower ();
        Tutorial.instance.hollowed.SetActive(true); 
		
		noCreateSeed ();
 
        
	}

	void OnEnable ()
	{
        GameControl.onSeedPanelE += GameControl_onSeedPanelE;
		GameControl.onSeedCompleteE += GameControl_onSeedCompleteE;
	}
	
	/// <summary>
	/// 隐藏所有提示
	/// </summary>
	private void disableGuide ()
	{	
		guide1.SetActive(false);
		guide2.SetActive(false);
		guide3.SetActive(false);
	}
    // 提示点击创建种子
	private void noCreateSeed () {
        disableGuide(); 
		guide1.transform.localScale = Vector3.zero;
		// child's world position is projected through the main camera, then into the tutorial UI
		// camera's world space with z zeroed.
		Vector3 screenPos = Camera.main.WorldToScreenPoint (child.transform.position);
		screenPos = Tutorial.instance.GetUICamera ().camera.ScreenToWorldPoint (screenPos);
		screenPos.z = 0;
		guide1.transform.position = screenPos;
        guide1.SetActive(true);
		// Input is on while guide1 prompts the tap; opening the seed panel turns it off again.
		GameControl.EnableReceivingInput();
		iTween.ScaleTo (guide1, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
	/// <summary>
	/// 移除代理
	/// </summary>
	void OnDisable ()
	{
		GameControl.onSeedPanelE -= GameControl_onSeedPanelE;
		GameControl.onSeedCompleteE -= GameControl_onSeedCompleteE;
	}
	/// <summary>
	/// 种子面板委托
	/// </summary>
	private void GameControl_onSeedPanelE (bool isShow)
	{
		if (isShow) {
			GameControl.DisableReceivingInput();
            disableGuide ();
            StartCoroutine(WaitTorial());
		} else {
			Tutorial.instance.noCreateTower ();
			noCreateSeed ();
		}

	}
	
	/// <summary>
	/// 等待种子面板的效果，然后显示第二个种子的提示框
	/// </summary>
	private IEnumerator WaitTorial ()
	{
		// The buttons are read only after this 0.03 second wait.
		yield return new WaitForSeconds (0.03f);
		UIButton[] list = UINGUI.instance.uiSeedPanel.GetComponentsInChildren<UIButton> ();
		for(int i = 0;i < list.Length;i++) {
			if(list[i] != null) {
				Transform tf = list[i].transform.Find("Label");
				UILabel label = tf != null ? tf.GetComponent<UILabel>() : null;
				// Each label's text is parsed as an integer; the first button whose value equals
				// seedEnergCost wins, because of the break below.
				if(tf != null && int.Parse(label.text) == seedEnergCost){
					Vector3 screenPos = UINGUI.uiCam.WorldToScreenPoint(list[i].transform.position);
					// The mask uses maskCamera with y zeroed, while guide2 takes the button's
					// world position directly.
					screenPos = Tutorial.instance.maskCamera.ScreenToWorldPoint(screenPos);
	                screenPos.y = 0;
		            Tutorial.instance.hollowed.transform.position = screenPos;
					guide2.transform.localScale = Vector3.zero;
					guide2.SetActive(true);
				    guide2.transform.position = list[i].transform.position;
                    iTween.ScaleTo (guide2, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));	
					//设置种子的类型
					SeedTypeItem seedType = list[i].GetComponent<SeedTypeItem>();
					// The matched button is given the tutorial cost on its SeedTypeItem.
					seedType.tutorialCost = seedEnergCost;
                    break;
				}
			}
		}
	}
	
	/// <summary>
	/// 创建种子成功后，隐藏提示，取消对种子面板的禁用
	/// </summary>
	private void GameControl_onSeedCompleteE ()
	{		
         // The mask shown in DelaySpawn is hidden along with every guide before the next tutorial
         // starts.
         disableGuide ();
         Tutorial.instance.hollowed.SetActive(false);
         Tutorial.instance.NextTutorial();
	}
}
