/*
 * Drives the in-level heads-up display: the life heart, resource counts, wave counter and progress
 * bar, next-wave countdown, score and task button. Start fills the resource items, while the
 * public Init resolves scene objects, sets initial text and launches three coroutines that run
 * side by side. These are the low-life blink, the spawn countdown label, and a pausable
 * three-second delay that starts the game and calls SpawnManager.Spawn. Between OnEnable and
 * OnDisable, static events from GameControl, SpawnManager, AbilityManager and ScoreManager push
 * life, resource, wave and score changes into the labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class UINGUIHUD : MonoBehaviour
{
	/// <summary>
	/// Found by scene name in Init rather than assigned in the inspector; both OnLife and
	/// LifeWarning dereference it.
	/// </summary>
	private GameObject Life;
	public GameObject Chowhound;
	public GameObject Wave;
	public UILabel lbScore;
	public UILabel lbTimer;
	public UILabel lbTimerVal;
	public NGUIButton buttonFastForward;
	public NGUIButton buttonSeedList;
	public NGUIButton buttonTask;
	public NGUIRscItem energyItem;
	public List<NGUIRscItem> rscItems = new List<NGUIRscItem>();
	public GameObject buttonPerkMenu;
	public GameObject BottomLeftUI;
	public GameObject TopUIAnchor;
	public GameObject TopRightUI;
	/// <summary>
	/// Progress bar sprite named "CurrentWave"; currentwidth keeps its full authored width,
	/// captured before the bar is shrunk to zero.
	/// </summary>
	private UISprite currentSchedule;
	private float currentwidth;
	private UILabel uiwave;
	// Use this for initialization
	void Start()
	{
		InitResourceItem();
		OnResource();
	}
	/// <summary>
	/// Order matters: Life and uiwave are resolved here before OnLife and InitWaveCount read them.
	/// </summary>
	public void Init()
	{
		UIAnchor[] anchors = this.gameObject.GetComponentsInChildren<UIAnchor>();
		for (int i = 0; i < anchors.Length; i++)
		{
			anchors[i].enabled = true;
		}
		if (this.Wave != null)
		{
            UILabel[] labels = this.Wave.GetComponentsInChildren<UILabel>();
            // SingleOrDefault yields null when no child is named "LabelWave" and throws if several
            // are.
            uiwave = labels.Where(T => T.name == "LabelWave").SingleOrDefault();
            UISprite[] sprites = this.Wave.GetComponentsInChildren<UISprite>();
            currentSchedule = sprites.Where(T => T.name == "CurrentWave").SingleOrDefault();
			// The bar starts empty, and OnNewWave scales later widths from this stored full width.
			currentwidth = currentSchedule.width;
			currentSchedule.width = 0;
		}
		InitEnergyItem();
		PerkManager perkManager = (PerkManager)FindObjectOfType(typeof(PerkManager));
		if (perkManager == null)
		{
			Utility.SetActive(buttonPerkMenu, false);
		}
		Life = GameObject.Find("Life");
		OnLife();
		InitWaveCount();
		if (ScoreManager.InUse())
		{
			lbScore.text = "Score: 0";
		}
		else
		{
			lbScore.text = string.Empty;
		}
		StartCoroutine(SpawnTimerRoutine());
		buttonFastForward.Init();
		buttonSeedList.Init();
		buttonTask.Init();
		InitTaskButton();
		StartCoroutine(LifeWarning());
		StartCoroutine(StartGame());
        // Levels with an id below 3 hide the task button even if InitTaskButton left it active.
        if (Global.CurrentLevelId < 3)
        {
           buttonTask.rootObj.SetActive(false);
        }

        if (Main.Current.LevelTutorials != null && Main.Current.LevelTutorials.Count > 0)
        {
            // Only the first tutorial entry matching this level is checked.
            LevelTutorialInfo item = Main.Current.LevelTutorials.FirstOrDefault(T => T.LevelID == Global.CurrentLevelId);
            if (item != null && item.TutorialName == "MaterialCultivate")
            {
                buttonSeedList.rootObj.SetActive(false);
            }
        }
	}
	/// <summary>
	/// Initialises only the items whose root object name equals a resource name; items with no
	/// matching resource are left untouched.
	/// </summary>
	void InitResourceItem()
	{
        Resource[] resources = GameControl.GetResourceList();
        for (int i = 0; i < rscItems.Count; i++)
        {
            for (int j = 0; j < resources.Length; j++)
            {
                if (rscItems[i].rootObj.name == resources[j].name)
                {
                    rscItems[i].Init();
                }
            }        
        }
		
	}
	void InitEnergyItem()
	{
		energyItem.Init();
		AbilityManager abilityManager = (AbilityManager)FindObjectOfType(typeof(AbilityManager));
		if (abilityManager == null)
		{
			Utility.SetActive(energyItem.rootObj, false);
		}
		else
		{
		}
    }
    void OnEnable()
	{
		GameControl.onLifeE += OnLife;
		GameControl.onResourceE += OnResource;
		SpawnManager.onClearForSpawningE += OnClearForSpawning;
		SpawnManager.onWaveStartSpawnE += OnNewWave;
		AbilityManager.onUpdateEnergyE += OnEnergy;
		ScoreManager.onScoreUpdateE += OnScore;
	}
	void OnDisable()
	{
		GameControl.onLifeE -= OnLife;
		GameControl.onResourceE -= OnResource;
		SpawnManager.onClearForSpawningE -= OnClearForSpawning;
		SpawnManager.onWaveStartSpawnE -= OnNewWave;
		AbilityManager.onUpdateEnergyE -= OnEnergy;
		ScoreManager.onScoreUpdateE -= OnScore;
	}
	void OnLife()
	{
		SpriteRenderer lifeSpriteRender = Life.GetComponent<SpriteRenderer>();
		int playerLife = GameControl.GetPlayerLife();
		if (playerLife < 10)
		{
			// Life below 10 is padded with a zero, so 7 loads "Life/heart-07" while 12 loads
			// "Life/heart-12".
			Sprite lifeSprite = Resources.Load("Life/heart-0" + playerLife, typeof(Sprite)) as Sprite;
			lifeSpriteRender.sprite = lifeSprite;
		}
		else
		{
			Sprite lifeSprite = Resources.Load("Life/heart-" + playerLife, typeof(Sprite)) as Sprite;
			lifeSpriteRender.sprite = lifeSprite;
		}
	}
	/// <summary>
	/// While life is above 3 the heart stays visible; at 3 or less it blinks 0.4 s on and 0.2 s
	/// off. The check repeats each cycle, so blinking stops once life rises again. WaitForSeconds
	/// runs on scaled time.
	/// </summary>
	IEnumerator LifeWarning()
	{
		while (true)
		{
			Life.SetActive(true);
			while (GameControl.GetPlayerLife() > 3)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.4F);
			Life.SetActive(false);
			yield return new WaitForSeconds(0.2F);
		}
	}
	void OnResource()
	{

        Resource[] resources = GameControl.GetResourceList();
        for (int i = 0; i < rscItems.Count; i++)
        {
            for (int j = 0; j < resources.Length; j++)
            {
                if (rscItems[i].rootObj.name == resources[j].name)
                {
                    rscItems[i].label.text = resources[j].value.ToString();
                }
            }
        }
        // After the counts change, the seed panel refreshes its type buttons.
        UINGUI.instance.uiSeedPanel.UpdateSeedTypeButton();
	}
	void OnEnergy(float val)
	{
	}
	void OnScore(int score)
	{
		lbScore.text = "Score: " + score;
	}
	void InitWaveCount()
	{
		string strTotalWaves = string.Empty;
		int totalWaves = SpawnManager.GetTotalWaveCount();
		// Before any wave starts the label reads, for example, "0/10" for ten waves.
		strTotalWaves = "0/" + totalWaves;
		uiwave.text = strTotalWaves;
	}
	void OnNewWave(int wave)
	{
		string strTotalWaves = string.Empty;
		int totalWaves = SpawnManager.GetTotalWaveCount();
		if (totalWaves > 0)
		{
			strTotalWaves = "/" + totalWaves;
		}
		uiwave.text = SpawnManager.GetCurrentWaveID() + strTotalWaves;
		// With no wave limit (a total of -1) the bar stays as it is.
		if (currentSchedule != null && totalWaves > 0)
		{
			// Example: wave 3 of 10 with a full width of 200 gives 60; the int cast truncates
			// fractions.
			float persent = ((float)SpawnManager.GetCurrentWaveID() / (float)totalWaves) * currentwidth;
			currentSchedule.width =(int) persent;
		}
	}
	IEnumerator SpawnTimerRoutine()
	{
		if (lbTimer == null)
		{
			yield break;
		}
		lbTimer.text = string.Empty;
		lbTimerVal.text = string.Empty;
		// Waits for the state to leave Init, which StartGame sets to Started.
		while (GameControl.gameState == _GameState.Init)
		{
			yield return null;
		}
		// Runs while waves remain, or indefinitely when the total is -1, and exits early once the
		// game has ended.
		while ((SpawnManager.GetCurrentWaveID() < SpawnManager.GetTotalWaveCount()) || (SpawnManager.GetTotalWaveCount() == -1))
		{
			if (GameControl.gameState == _GameState.Ended)
			{
				break;
			}
			float timeToNextSpawn = SpawnManager.GetTimeNextSpawn();
			// The countdown shows only between 0 and 90 seconds; 4.2 s remaining is rounded up to
			// "5s".
			if (timeToNextSpawn < 90 && timeToNextSpawn > 0)
			{
				lbTimer.text = "Next Wave in:";
				lbTimerVal.text = Mathf.Ceil(SpawnManager.GetTimeNextSpawn()).ToString("f0") + "s";
			}
			else
			{
				lbTimer.text = string.Empty;
				lbTimerVal.text = string.Empty;
			}
			yield return null;
		}
		lbTimer.text = string.Empty;
		lbTimerVal.text = string.Empty;
	}
	/// <summary>
	/// The three-second delay freezes during pause or tutorial. In that case the remaining time is
	/// kept in tagTime and endTime is pushed forward every frame. If paused with 1.5 s left, 1.5 s
	/// still remain on resume.
	/// </summary>
	IEnumerator StartGame()
	{
		GameControl.gameState = _GameState.Started;
		float endTime = Time.time + 3;
		float tagTime = 0;
		while (Time.time <= endTime)
		{
			if (GameControl.IsPause() || GameControl.gameControl.IsTutorial)
			{
				// Zero marks "not paused", so the remaining time is captured only on the first
				// paused frame.
				if (tagTime == 0)
				{
					tagTime = endTime - Time.time;
				}
				endTime = Time.time + tagTime;
			}
			else if (tagTime != 0)
			{
				tagTime = 0;
			}
			yield return null;
		}
		//Spawn
		OnSpawnButton();
	}
	void OnSpawnButton()
	{
        SpawnManager.Spawn();     	
    }
	void OnClearForSpawning(bool flag)
	{
		if (!flag)
		{
			return;
		}
		_SpawnMode spawnMode = SpawnManager.GetSpawnMode();
		if (spawnMode != _SpawnMode.SkippableWaveCleared && spawnMode != _SpawnMode.SkippableContinuous)
		{
			return;
		}
		
	}
	public void OnFastForward()
	{
		// Only the sprite changes here: "X1" is shown whenever timeScale is not 1, and "X2"
		// otherwise.
		if (Time.timeScale != 1)
		{
			buttonFastForward.spriteBG.spriteName = "X1";
		}
		else
		{
			buttonFastForward.spriteBG.spriteName = "X2";
		}
	}
	public void OnBuyDimButtonClick()
	{
        TDDiamond.Show();
    }
	private void InitTaskButton()
	{
        // With no task list for the level the button is hidden and no update handler is attached.
        if (TaskManager.Current.CurrentLevelTasks == null)
        {
            buttonTask.rootObj.SetActive(false);
        }
        else
        {
			TaskManager.Current.OnTaskItemUpdate += new System.EventHandler(Current_OnTaskItemUpdate);
			// With a single task, the Task2 slot is hidden and Task1 is recentred at y -31 with no
			// rotation.
			if (TaskManager.Current.CurrentLevelTasks.Count == 1)
            {
				buttonTask.rootT.FindChild("Task2").gameObject.SetActive(false);
				Transform task1 = buttonTask.rootT.FindChild("Task1");
				task1.localRotation = Quaternion.identity;
				task1.localPosition = new Vector3(0, -31, 0);			
            }
		
        }

	}
	 
	void Current_OnTaskItemUpdate(object sender, System.EventArgs e)
    {
		// The sprite depends on two things: rw-16 if nothing is complete, rw-17 if some tasks are
		// done but not the whole set, rw-18 if all are complete. Other combinations keep the
		// current sprite.
		int completenum = TaskManager.Current.TaskDatas.Count(T => T.isComplete);
		if (!TaskManager.Current.IsCompleteTask && completenum == 0)
		{
			buttonTask.spriteBG.spriteName = "rw-16";
		}
		else   if(!TaskManager.Current.IsCompleteTask && completenum>0)
        {
			buttonTask.spriteBG.spriteName = "rw-17";
        }
		else if (TaskManager.Current.IsCompleteTask && completenum == TaskManager.Current.TaskDatas.Count)
		{
			buttonTask.spriteBG.spriteName = "rw-18";
		}
		for (int i = 0; i < TaskManager.Current.TaskDatas.Count; i++)
        {
			// Task slots are looked up by name "Task1", "Task2" and so on, one per task index,
			// each with a "Sprite" child used as a completion mark.
			Transform item = buttonTask.rootT.FindChild("Task" + (i + 1));
			if (TaskManager.Current.TaskDatas[i].isComplete)
			{
				item.FindChild("Sprite").gameObject.SetActive(true);
			}
			else
			{
				item.FindChild("Sprite").gameObject.SetActive(false);
			}
		}		
	}
}
