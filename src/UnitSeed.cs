/*
 * Runs one planted seed from sowing to harvest. Awake builds its grow and upgrade effects. Start
 * then launches Grow, which polls every frame and starts a pause-aware timer whenever a stage is
 * queued. When a timer ends, EnterNextStatus advances the stage and waits for the player's paid
 * click, StatuButtonOnClick, to queue the next one. At maturity it creates two fly-to-icon
 * sprites, and Pickup later sends them off and pays energy. Pickup also runs a cooldown that
 * restores the plot's land and destroys the seed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DbAccess;

public class UnitSeed : Unit
{  
	#region Get materiallevel base on seed fields
	public string seedName;
	public Seed seed;
	#endregion

	#region Sort by status writing
	public GameObject MatureStatus;
	public Texture[] StatusSprites;
	public GameObject SeedSprite;

	public GameObject UpgradeEffect;
	public GameObject unavailableSprite;
	public GameObject upgradeReminder;

	[HideInInspector]
	public GameObject CurrentUpgrade; //变化时候的显示

	public bool IsHarvest;

	public bool IsMature; 
	
	/// <summary>
	/// Growth stage; it indexes StatusSprites when the player clicks, and any value other than 0 or
	/// 1 makes the next EnterNextStatus mature the seed.
	/// </summary>
	public int currentStatus;
	/// <summary>
	/// True while a stage timer is queued or running, false while the seed waits for the player's
	/// click.
	/// </summary>
	public bool isNextStatus;


	private GameObject enerySpInstance;
	private GameObject shicaiInstance;
    /// <summary>
    /// Makes sure Grow starts only one timer at a time; the timer sets it back when it finishes.
    /// </summary>
    private bool isReady = true;
	private GameObject seedGrowEffect;
	private GameObject upgradeEffect;

	public PlatformTD td;
	
	public GameObject enerySp;
	
	public GameObject shicaiSp;


	public int UnavailableTime;
	#endregion

	#region 种子成长周期部分
	/// <summary>
	/// Awake must already have set seedGrowEffect, which this uses for the first stage's mask
	/// effect.
	/// </summary>
	void Start ()
	{
		isNextStatus = true;
		RectMaskEffect mask=seedGrowEffect.transform.FindChild("Mask").GetComponent<RectMaskEffect>();
        mask.StartEffect(seed.MaterialType.SeedNursingTime);
        StartCoroutine(Grow());
	}

	// Set up as the seed is made: a tutorial may ripen it in the frame it is sown, before Start.
	public override void Awake ()
	{
		base.Awake ();
		seedGrowEffect=transform.FindChild("SeedGrowEffect").gameObject;
		upgradeEffect=(GameObject)Instantiate(UpgradeEffect,Vector3.zero,Quaternion.identity);
		
        upgradeEffect.SetActive(false);

		upgradeEffect.transform.parent=gameObject.transform;
		upgradeEffect.transform.localPosition=Vector3.zero;

	}

	void InitEnerySp()
	{
		enerySpInstance=Instantiate(enerySp)as GameObject;
		
		// The seed's world position goes through the main camera into viewport space, then through
		// the UI camera back into world space, so the sprite appears over the seed in the UI
		// layer.
		Vector3 v=Camera.main.WorldToViewportPoint(new Vector3(thisT.position.x,thisT.position.y,thisT.position.z+0.1f));

	

		Vector3 pos=UINGUI.uiCam.ViewportToWorldPoint(v);
		
		GameObject eneryIcon=GameObject.FindGameObjectWithTag("eneryIcon");

		enerySpInstance.transform.parent=eneryIcon.transform.parent;

		enerySpInstance.transform.position = new Vector3(pos.x,pos.y,0);

		// The sprite is scaled to 1.2 times the icon, and its jump tween starts at zero scale. Its
		// energy label is set but hidden.
		enerySpInstance.transform.localScale=(eneryIcon.transform.localScale*1.2f);

		NGUItest fly=enerySpInstance.GetComponentInChildren<NGUItest>();
		
		fly.SetTarget(eneryIcon.transform);

		UISprite sprite=enerySpInstance.GetComponentInChildren<UISprite>();
		sprite.depth=2;
		
		string num=seed.MaterialType.SeedHarvestingEnergy.ToString();;
		
		UILabel label=enerySpInstance.GetComponentInChildren<UILabel>();
		
		label.text=num;
		
		label.gameObject.SetActive(false);

		fly.jumpOutScaleTweens.transform.localScale=new Vector3(0,0,0);
	}

	void InitShicaiInstance()
	{
		shicaiInstance=Instantiate(shicaiSp)as GameObject;

		Vector3 v=Camera.main.WorldToViewportPoint(new Vector3(thisT.position.x,thisT.position.y,thisT.position.z+0.1f));

		Vector3 pos=UINGUI.uiCam.ViewportToWorldPoint(v);

		GameObject shicaiIcon=GameObject.FindGameObjectWithTag("shicaiIcon");

		shicaiInstance.transform.parent=shicaiIcon.transform.parent;

		shicaiInstance.transform.position=new Vector3(pos.x,pos.y,0);

		// The food sprite uses the same screen-mapping as the energy sprite, at 1.5 times the icon
		// scale and drawn at depth 10.
		shicaiInstance.transform.localScale=shicaiIcon.transform.localScale*1.5f;

		NGUItest fly=shicaiInstance.GetComponentInChildren<NGUItest>();
		
		fly.SetTarget(shicaiIcon.transform);

		fly.jumpOutScaleTweens.transform.localScale=new Vector3(0,0,0);

		UISprite sprite=shicaiInstance.GetComponentInChildren<UISprite>();
		sprite.depth=10;

	}

	/// <summary>
	/// Polls once per frame until maturity. A new stage starts only when the player has queued one
	/// (isNextStatus) and no timer is already running (isReady). In a tutorial the wait is a fixed
	/// 0.3 seconds.
	/// </summary>
	IEnumerator Grow ()
	{
		while (!IsMature) 
		{
			if (isNextStatus && isReady) 
			{
				isReady=false;
				HideAllStatus ();
				if (GameControl.gameControl.IsTutorial) {
					StartCoroutine (spawnSeed (0.3f));
				} else {
					StartCoroutine (spawnGrow (seed.MaterialType.SeedNursingTime));
				}
			}
			yield return null;
		}
	}

	IEnumerator spawnGrow (float interval)
	{
		float TagTime = 0;
		float pauseTime = Time.time + interval;
        //暂停游戏，时间也暂停
        while (Time.time <= pauseTime)
        {
            if (GameControl.IsPause())
            {
              if (TagTime == 0)
              {
                  TagTime = pauseTime - Time.time;
              }
              pauseTime = Time.time + TagTime;
            }
            else
            {
                TagTime = 0;
            }
	        yield return null;
	    }
	
		EnterNextStatus ();

        isReady = true;
	}

	IEnumerator spawnSeed (float interval)
	{
		yield return new WaitForSeconds (interval);
		EnterNextStatus ();
        isReady = true;
	}

	public void HideAllStatus()
	{
		MatureStatus.SetActive (false);
	}

	public void ShowCurrentStatus ()
	{
		// A reminder is shown only when the player can pay the nursing energy, none exists yet and
		// the seed awaits a click. It is removed when energy runs short.
		if (GameControl.HaveSufficientResource(seed.MaterialType.SeedNursingEnergy)) 
		{
			if (CurrentUpgrade==null&&!isNextStatus)
			{
				if (!IsMature) {
					
					CurrentUpgrade = (GameObject)Instantiate (upgradeReminder, transform.position, Quaternion.identity);
					CurrentUpgrade.transform.parent = transform;
				}
			}
		}
		else
		{
			if(CurrentUpgrade!=null)
			{
				Destroy(CurrentUpgrade);
				CurrentUpgrade=null;

			}	
		}
	}

	public void EnterNextStatus ()
	{
		if (IsMature) 
        {
			return;
	    }
		seedGrowEffect.SetActive(false);
		upgradeEffect.SetActive(true);

		isNextStatus = false;
		// Starting from stage 0 this jumps straight to 2, so the following EnterNextStatus matures
		// the seed. That gives two timed stages in all.
		if (currentStatus == 0) 
		{
			currentStatus += 2;

			ShowCurrentStatus ();
			AudioManager.PlaySoundWithList("食材成长一个阶段的提示");
			GameControl.OnSeedMaintain (this);
		} 
		else if (currentStatus == 1) 
		{
			currentStatus++;

			ShowCurrentStatus ();
			AudioManager.PlaySoundWithList("食材成长一个阶段的提示");
			GameControl.OnSeedMaintain (this);
		}
        else 
		{
            if (CurrentUpgrade != null) 
			{
				Destroy (CurrentUpgrade);
				CurrentUpgrade = null;
			}
			MatureStatus.SetActive (true);
			GameControl.OnSeedMaintain (this);

            IsMature = true;

			UINGUI.instance.uiSeedInfo.Hide();
			AudioManager.PlaySoundWithList("食材成熟");
			// These sprites exist only after maturity, and Pickup's PlayDouzi depends on
			// enerySpInstance being set here.
			InitEnerySp();
			
			InitShicaiInstance();

		}
	}

	public void StatuButtonOnClick ()
	{
		// The same condition as IsCanUpgrade. Queuing the stage lets Grow start the next timer on
		// its next frame.
		if (!isNextStatus && !IsMature)
		{ // 可以升级
			isNextStatus = true; //开始升级
			SeedSprite.renderer.material.mainTexture = StatusSprites [currentStatus];
			GameControl.GainResource (-seed.MaterialType.SeedNursingEnergy); 
			seedGrowEffect.SetActive(true);
			RectMaskEffect mask=seedGrowEffect.transform.FindChild("Mask").GetComponent<RectMaskEffect>();
            mask.StartEffect(seed.MaterialType.SeedNursingTime);
			upgradeEffect.SetActive(false);
			if (CurrentUpgrade != null) {
				Destroy (CurrentUpgrade);
				CurrentUpgrade = null;
			}
			GameControl.OnSeedMaintainComplete (this);
		}
	}
	
	#endregion

	#region pickup
	public void Pickup ()
	{
		// Draws one number from 1 to 100. The food drops when it is at or below DropProbability,
		// and it always drops on level 1.
		List<int> percenttage=Global.GenerateNumber(1,100,1,0);
		if(percenttage[0]<=seed.Material.DropProbability||Global.CurrentLevelId==1)
		{
			GameControl.gameControl.AddSeedList(this);

			StartCoroutine(PlayShicai());
		}

		if(upgradeEffect!=null)
		{
			Destroy(upgradeEffect);	
		}

		TaskManager.Current.AddTask (this);
		// The harvest energy is granted whether or not the food dropped.
		GameControl.GainResource (seed.MaterialType.SeedHarvestingEnergy);
		StartCoroutine (PlayDouzi ());
		Destroy (SeedSprite);
		HideAllStatus ();
		IsHarvest = true;
		GameControl.OnSeedMature (this);


		// Starts the plot's cooldown. This object is destroyed only when that cooldown ends.
		StartCoroutine(NodeCellUnavailable());

		AudioManager.PlaySoundWithList("能量收集");
	}

	IEnumerator NodeCellUnavailable()
	{

		GameObject go=(GameObject)Instantiate(unavailableSprite,this.gameObject.transform.position,Quaternion.identity);
		
		go.transform.localScale=new Vector3(0.75f,0.75f,0.75f);
		
		RectMaskEffect effect=go.transform.FindChild("Mask").GetComponent<RectMaskEffect>();
		
		effect.StartEffect(UnavailableTime);

		// This uses the same pause-aware countdown as spawnGrow, so the cooldown does not run
		// while the game is paused.
		float TagTime = 0;
		float pauseTime = Time.time + UnavailableTime;

        //暂停游戏，时间也暂停
        while (Time.time <= pauseTime)
        {
            if (GameControl.IsPause())
            {
                if (TagTime == 0)
                {
                    TagTime = pauseTime - Time.time;
                }
                pauseTime = Time.time + TagTime;
            }
            else
            {
                TagTime = 0;
            }
            yield return null;
        }

		Destroy(go);

        // The land's Animator is removed and its scale reset before it is shown again, so it comes
        // back at normal size without animation.
        GameObject land = td.transform.FindChild("Land").gameObject;
        Animator anim = land.GetComponent<Animator>();
        if (anim != null)
        {
            Destroy(anim);
            land.transform.localScale = Vector3.one;
        }

   
        land.SetActive(true);
		Destroy(gameObject);
	}

	IEnumerator PlayDouzi ()
	{
		// This uses the energy sprite made at maturity.
		NGUItest fly=enerySpInstance.GetComponentInChildren<NGUItest>();

		if(fly!=null)
		{
			fly.PlayPts();
		}

		yield return null;
	}

	IEnumerator PlayShicai ()
	{
		NGUItest fly=shicaiInstance.GetComponentInChildren<NGUItest>();
		
		if(fly!=null)
		{
			fly.PlayPts();
		}
		
		yield return null;
	}
	#endregion

	/// <summary>
	/// True only while the seed is waiting for the player to pay for the next stage.
	/// </summary>
	public bool IsCanUpgrade()
	{
		if (!isNextStatus&&!IsMature) 
		{
			return true;
		}
		return false;
	}

}
