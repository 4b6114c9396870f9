/*
 * Runs a popup panel with two tabs: a turret list and a ChowHound list. Init copies the star and
 * food counts into labels, builds or refreshes the turret tab, and scales the panel in. Each grid
 * is created from a prefab the first time it is shown; after that, only its lock and strengthen
 * markers are refreshed from Global.Player data. Clicking a turret shows its details in one of
 * three states: strengthened, open but not strengthened, or locked. The strengthen and unlock
 * buttons find the turret by currentTurretId, spend food or diamonds, write player data, and
 * update both the detail view and the grid item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EasyGameLib;

public class TurretDetailPanel : MonoBehaviour
{
	public GameObject TurretGrid;
	public GameObject ChowHoundGrid;
	public GameObject TurretItem;
	public GameObject ChowHoundItemPre;
	public GameObject TurretTab;
	public GameObject ChowHoundTab;
	public GameObject TurretButton;
	public GameObject ChowHoundButton;
	public UILabel TurretName;
	public UILabel TurretDescriptionLabel;
	public UISprite TurretIcon;
	public UISprite TurretDamageSprite;
	public UISprite TurretSpeedSprite;
	public UILabel ChowHoundName;
	public UILabel ChowHoundDescriptionLabel;
	public UISprite ChowHoundIcon;
	public UILabel GrowthValueLabel;
	public FoodCookingPanel FoodCooking;
	public GameObject NoStrengthen;
	public GameObject YesStrengthen;
	public GameObject LockCondition;
	public GameObject DiamondUnLockBtn;
	public UILabel FoodCountLabel;
	public UILabel StarCountLabel;
	public GameObject diamondStrengthenButton;
	public UILabel turretEmpiricalLabel;
	public UILabel turretStarLabel;
	public UISprite turretEmpiricalBar;
	public UILabel strengthenDamageLabel;
	public UILabel strengthenSpeedLabel;
	public UILabel strengthenEffectLabel;

	/// <summary>
	/// Cache filled by LoadTurretData; the grid refresh, the detail view and every button handler
	/// look turrets up by id in this list.
	/// </summary>
	private List<TurretInfo> turrets;
	/// <summary>
	/// Last item passed to SelectChowHoundItem, kept so its IsSelect flag can be cleared when
	/// another item is selected.
	/// </summary>
	private ChowHoundItem selectChowHoundItem;
	/// <summary>
	/// Id of the turret whose details are shown; 0 means none is shown.
	/// </summary>
	private int currentTurretId;

	void Start()
	{
		// Both tab buttons share one handler, which tells them apart by GameObject name.
		UIEventListener.Get(TurretButton).onClick = TabButtonClick;
		UIEventListener.Get(ChowHoundButton).onClick = TabButtonClick;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// The label values set here are what FoodStrengthenButtonClick later parses as the star and
	/// food counts.
	/// </summary>
	public void Init()
	{
		StarCountLabel.text = Global.Player.GetHavingStars().ToString();
		FoodCountLabel.text = Global.Player.GetHavingFoodCount().ToString();
		InitTurretTab();
		Show();
	}

	/// <summary>
	/// The panel starts at zero scale and grows to full size over 0.3 s with an overshoot ease.
	/// iTween then calls ShowTweenEnd by name on this object.
	/// </summary>
	void Show()
	{
		transform.localPosition = new Vector2(12f,0f);
		transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
		AudioManager2.Play("界面弹出");
		iTween.ScaleTo(gameObject, iTween.Hash("scale",Vector3.one,"time",0.3f,"easetype",iTween.EaseType.easeOutBack,"oncomplete","ShowTweenEnd"));
	}
	
	public void Hide()
	{
		// Clearing the id means that on the next open, LoadTurretDetail's same-id early return
		// will not skip redrawing the details.
		currentTurretId = 0;
		AudioManager2.Play("关闭返回");
		gameObject.SetActive(false);
		if(TutorialManage.instance != null)
		{
			TutorialManage.instance.OnShowTutorial("all");
		}
	}

	/// <summary>
	/// Reached only as the iTween oncomplete target set in Show.
	/// </summary>
	void ShowTweenEnd()
	{
		if(TutorialManage.instance != null)
		{
			TutorialManage.instance.OnShowDetail();
		}
	}

	void TabButtonClick(GameObject button)
	{
		AudioManager2.Play("执行操作");
		// Any button not named "TurretButton" opens the ChowHound tab.
		if(button.name == "TurretButton")
		{
			InitTurretTab();
		}
		else
		{
			InitChowHoundTab();
		}
	}

	#region turret

	void InitTurretTab()
	{
		// The grid is built once; later visits only refresh the lock and strengthen markers on the
		// existing items.
		if(TurretGrid.transform.childCount == 0)
		{
			LoadTurretData();
		}
		else
		{
			UpdateTurretGrid();
		}
		// The two sprite names are swapped between the tab buttons to mark the active tab;
		// InitChowHoundTab sets the reverse pair.
		UISprite turretButton = TurretButton.GetComponent<UISprite>();
		turretButton.spriteName = "XZ-13";
		UISprite chowHoundButton = ChowHoundButton.GetComponent<UISprite>();
		chowHoundButton.spriteName = "XZ-14";

		TurretTab.SetActive(true);
		ChowHoundTab.SetActive(false);

		// Shows the first child's details, which is the first turret returned by the database in
		// instantiation order. This needs at least one turret in the grid.
		LoadTurretDetail(TurretGrid.transform.GetChild(0).gameObject);	

		// The grid's parent holds the scroll view; resetting it scrolls the list back to its
		// start.
		UIScrollView sv = TurretGrid.transform.parent.GetComponent<UIScrollView>();
		sv.ResetPosition();
	}

	void InitChowHoundTab()
	{
		if(ChowHoundGrid.transform.childCount == 0)
		{
			LoadChowHoundData();
		}
		else
		{
			UpdateChowHoundGrid();
		}

		// The growth value label is refreshed on every visit to this tab.
		GrowthValueLabel.text = Global.Player.GetPlayerGrowthValue().ToString();
		UISprite turretButton = TurretButton.GetComponent<UISprite>();
		turretButton.spriteName = "XZ-14";
		UISprite chowHoundButton = ChowHoundButton.GetComponent<UISprite>();
		chowHoundButton.spriteName = "XZ-13";
		
		TurretTab.SetActive(false);
		ChowHoundTab.SetActive(true);
	}

	/// <summary>
	/// Items are named "Item" plus the turret id, for example "Item12". Other methods recover the
	/// id with Substring(4), which strips that four-character prefix.
	/// </summary>
	void LoadTurretData()
	{
		UIScrollView sv = TurretGrid.transform.parent.GetComponent<UIScrollView>();
		turrets = Global.DB.GetTurretInfoAll();
		turrets.ForEach(t => 
		                {
			GameObject item = (GameObject)Instantiate(TurretItem);
			item.name = "Item" + t.TurretId;
			item.transform.FindChild("icon").GetComponent<UISprite>().spriteName = t.TurretIconName;
			item.transform.parent = TurretGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition =  Vector3.zero;
			bool isLock = false;
			// Growth-value turrets unlock once the player's growth value reaches NeedGrowthValue
			// (for example, 50 against a need of 80 stays locked). Hidden turrets stay locked
			// until their HideTurretUnLock quantity is non-zero.
			if(t.IsGrowthValueUnLock)
			{
				isLock = Global.Player.GetPlayerGrowthValue() >= t.NeedGrowthValue ? false : true;
			}
			else
			{
				isLock = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.HideTurretUnLock,t.TurretId) == 0 ? true: false;
			}
			item.transform.FindChild("Lock").gameObject.SetActive(isLock);

			// Any non-zero TurretStrengthen quantity marks the turret as strengthened.
			bool isStrengthen = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.TurretStrengthen,t.TurretId) == 0 ? false : true;
			item.transform.FindChild("Strengthen").gameObject.SetActive(isStrengthen);
			
			// Drags on an item are passed to the scroll view, so the list scrolls when dragged
			// over items.
			item.GetComponent<UIDragScrollView>().scrollView = sv;
			UIEventListener.Get(item).onClick = TurretItemClick;
	                });
		// The grid lays out its children on its next update rather than right away.
		TurretGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Creates one item per database entry, then pads the grid with empty placeholders to six
	/// slots. For example, 4 entries add ChowHoundNull0 and ChowHoundNull1; 6 or more entries add
	/// none.
	/// </summary>
	void LoadChowHoundData()
	{
		List<ChowHoundInfo> chow = Global.DB.GetAllChowHoundInfo();
		foreach(ChowHoundInfo c in chow)
		{
			GameObject item = Instantiate(ChowHoundItemPre) as GameObject;
			item.name = "ChowHound" + c.ChowHoundInfoId;
			item.transform.parent = ChowHoundGrid.transform;
			item.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			item.transform.localPosition = Vector3.zero;
			ChowHoundItem ch = item.GetComponent<ChowHoundItem>();
			ch.Info = c;
			ch.TurretDetail = this;
			int unlock = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.ChowHoundUnLock,c.ChowHoundInfoId);
			ch.IsUnLock = unlock == 0 ? false : true;
			int ownId = Global.Player.GetSelectChowHoundId();
			// Only the item whose id equals the player's selected id is marked as used.
			ch.IsUsed = c.ChowHoundInfoId == ownId ? true : false;
			ch.Init();
		}
		for(int i = 0; i < 6 - chow.Count; i ++)
		{
			GameObject item = Instantiate(ChowHoundItemPre) as GameObject;
			item.name = "ChowHoundNull" + i;
			item.transform.parent = ChowHoundGrid.transform;
			item.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			item.transform.localPosition = Vector3.zero;
			ChowHoundItem ch = item.GetComponent<ChowHoundItem>();
			// Placeholders get IsNull and no Info, so UpdateChowHoundGrid skips them.
			ch.IsNull = true;
			ch.Init();
		}

		ChowHoundGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Re-reads the unlock and in-use flags for each real item and reruns its Init; used after tab
	/// switches, selection and unlocking.
	/// </summary>
	void UpdateChowHoundGrid()
	{
		foreach(Transform  item in ChowHoundGrid.transform)
		{
			ChowHoundItem ch = item.GetComponent<ChowHoundItem>();
			if(ch.IsNull)
			{
				continue;
			}
			int unlock = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.ChowHoundUnLock,ch.Info.ChowHoundInfoId);
			ch.IsUnLock = unlock == 0 ? false : true;
			int ownId = Global.Player.GetSelectChowHoundId();
			ch.IsUsed = ch.Info.ChowHoundInfoId == ownId ? true : false;
			ch.Init();
		}
	}

	void UpdateTurretGrid()
	{
		foreach(Transform item in TurretGrid.transform)
		{
			// Recovers the turret id from the item name and applies the same lock rules as
			// LoadTurretData.
			int id = int.Parse(item.gameObject.name.Substring(4));
			TurretInfo turret = turrets.FirstOrDefault(item1 => item1.TurretId == id);
			bool isLock = false;
			if(turret.IsGrowthValueUnLock)
			{
				isLock = Global.Player.GetPlayerGrowthValue() >= turret.NeedGrowthValue ? false : true;
			}
			else
			{
				isLock = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.HideTurretUnLock,turret.TurretId) == 0 ? true: false;
			}
			item.FindChild("Lock").gameObject.SetActive(isLock);

			bool isStrengthen = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.TurretStrengthen,turret.TurretId) == 0 ? false : true;
			item.FindChild("Strengthen").gameObject.SetActive(isStrengthen);
		}
	}

	void TurretItemClick(GameObject item)
	{
		AudioManager2.Play("执行操作");
		LoadTurretDetail(item);
	}

	/// <summary>
	/// Returns early when this turret is already shown. For growth-value turrets, the lock state is
	/// read from the item's Lock child, so the grid markers must be current before this runs.
	/// </summary>
	void LoadTurretDetail(GameObject item)
	{
		int id = int.Parse(item.name.Substring(4));	
		if(id == currentTurretId)
		{
			return;
		}
		currentTurretId = id;

		foreach(TurretInfo t in turrets)
		{
			if(t.TurretId == id)
			{
				bool lockTurret = false;
				bool isHideTurret = false;
				if(t.IsGrowthValueUnLock)
				{
					lockTurret = item.transform.FindChild("Lock").gameObject.activeSelf;
				}
				else
				{
					isHideTurret = true;
					lockTurret = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.HideTurretUnLock,t.TurretId) == 0 ? true: false;
				}

				// Both unlock widgets are hidden first; only the locked branch turns one of them
				// back on.
				DiamondUnLockBtn.SetActive(false);
				LockCondition.SetActive(false);
				TurretName.text = t.TurretNameCN;
				TurretIcon.spriteName = t.TurretIconName;
				TurretDescriptionLabel.text = t.TurretDetailed;
				// Damage and Speed are used directly as the fill fractions of the two bars.
				TurretDamageSprite.fillAmount = (float)t.Damage;
				TurretSpeedSprite.fillAmount = (float)t.Speed;
				bool isStrengthen = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.TurretStrengthen,t.TurretId) == 0 ? false : true;
				// Branch order matters. Being strengthened wins over every other state. A hidden
				// turret that is unlocked but not strengthened falls into the last branch, gets no
				// strengthen panel, and shows the diamond button only while still locked.
				if(isStrengthen)
				{
					//已强化
					InitYesStrengthenTurret(t);
				}
				else if(!lockTurret && !isHideTurret)
				{
					//已开启未强化
					InitNoStrengthenTurret(t);
				}
				else
				{
					//未开启
					NoStrengthen.SetActive(false);
					YesStrengthen.SetActive(false);
					if(isHideTurret)
					{
						DiamondUnLockBtn.SetActive(lockTurret);
					}
					else
					{
						LockCondition.SetActive(true);
						LockCondition.transform.FindChild("GrowthValueLabel").GetComponent<UILabel>().text = t.NeedGrowthValue.ToString();
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// A cost row is hidden when its cost is 0 and otherwise shows "X" plus the amount, such as
	/// "X3". The strengthen mode then overrides this: diamond mode hides the star row, the
	/// experience row and the bar. Food mode forces all three visible and fills the bar with
	/// current experience over needed experience, for example 30/120 = 0.25.
	/// </summary>
	void InitNoStrengthenTurret(TurretInfo info)
	{
		YesStrengthen.SetActive(false);
		NoStrengthen.SetActive(true);
		if(info.StrengthenNeedStar == 0)
		{
			turretStarLabel.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			turretStarLabel.text = "X" + info.StrengthenNeedStar.ToString();
			turretStarLabel.transform.parent.gameObject.SetActive(true);
		}
		if(info.StrengthenNeedEmpirical == 0)
		{
			turretEmpiricalLabel.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			turretEmpiricalLabel.text = "X" + info.StrengthenNeedEmpirical.ToString();
			turretEmpiricalLabel.transform.parent.gameObject.SetActive(true);
		}

		diamondStrengthenButton.SetActive(info.IsDiamondStrengthen);
		if(info.IsDiamondStrengthen)
		{
			turretStarLabel.transform.parent.gameObject.SetActive(false);
			turretEmpiricalLabel.transform.parent.gameObject.SetActive(false);
			turretEmpiricalBar.transform.parent.gameObject.SetActive(false);
		}
		else if(info.IsFoodStrengthen)
		{
			turretStarLabel.transform.parent.gameObject.SetActive(true);
			turretEmpiricalLabel.transform.parent.gameObject.SetActive(true);
			turretEmpiricalBar.transform.parent.gameObject.SetActive(true);
			int empiricalValue = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.StrengthenEmpirical,info.TurretId);
			turretEmpiricalBar.fillAmount = (float)empiricalValue/(float)info.StrengthenNeedEmpirical;
		}
	}

	/// <summary>
	/// Each bonus shows as "+" plus its value and is hidden when it is zero.
	/// </summary>
	void InitYesStrengthenTurret(TurretInfo info)
	{
		NoStrengthen.SetActive(false);
		YesStrengthen.SetActive(true);
		if(info.StrengthenDamage == 0)
		{
			strengthenDamageLabel.gameObject.SetActive(false);
		}
		else
		{
			strengthenDamageLabel.text = "+" + info.StrengthenDamage;
			strengthenDamageLabel.gameObject.SetActive(true);
		}
		if(info.StrengthenSpeed == 0)
		{
			strengthenSpeedLabel.gameObject.SetActive(false);
		}
		else
		{
			strengthenSpeedLabel.text = "+" + info.StrengthenSpeed;
			strengthenSpeedLabel.gameObject.SetActive(true);
		}
		strengthenEffectLabel.text = info.StrengthenEffectExplain;
	}

	#endregion

	#region chowhound

	/// <summary>
	/// Keeps a single selection by clearing the previous item's flag. It also fills the name, icon,
	/// animation prefix and skill text from the item's Info.
	/// </summary>
	public void SelectChowHoundItem(ChowHoundItem item)
	{
		if(selectChowHoundItem != null)
		{
			selectChowHoundItem.IsSelect = false;
		}
		selectChowHoundItem = item;
		selectChowHoundItem.IsSelect = true;
		
		ChowHoundName.text = selectChowHoundItem.Info.ChowHoundName;
		ChowHoundIcon.spriteName = selectChowHoundItem.Info.IconName;
		ChowHoundIcon.GetComponent<UISpriteAnimation>().namePrefix = selectChowHoundItem.Info.AnimationName;
		ChowHoundDescriptionLabel.text = selectChowHoundItem.Info.SkillExplain;
	}

	/// <summary>
	/// Saves the chosen id, then refreshes the grid so only that item shows as used.
	/// </summary>
	public void SetUsedChowHound(ChowHoundItem item)
	{
		Global.Player.SetSelectChowHoundId(item.Info.ChowHoundInfoId);
		UpdateChowHoundGrid();
	}

	public void SetUnLockChowHound(ChowHoundItem item)
	{		
		// A negative amount passed to SetDiamond deducts the unlock price; the unlock flag is then
		// stored as 1.
		Global.Player.SetDiamond(-item.Info.UnLockDiamond);
		Global.Player.SetPlayerData(PlayerDataType.ChowHoundUnLock,item.Info.ChowHoundInfoId,1,false);
		UpdateChowHoundGrid();
	}
	
	#endregion


	
	public void CookingButtonClick()
	{
		// The panel closes before control passes to the cooking panel, which is called with null.
		Hide();
		FoodCooking.CookingFood(null);
	}

	/// <summary>
	/// Pairs a food definition with the quantity the player owns, for use while strengthening.
	/// </summary>
	private class TempFoodCount
	{
		public FoodInfo Food;
		public int Count;
	}

	public void FoodStrengthenButtonClick()
	{
		if(currentTurretId != 0)
		{
			TurretInfo currentinfo = null;
			foreach(TurretInfo t in turrets)
			{
				if(t.TurretId == currentTurretId)
				{
					currentinfo = t;
					break;
				}
			}

			// Both checks read the label text set by Init and decremented by StartStrengthen, not
			// fresh player data. Stars are checked here but never deducted.
			if(int.Parse(StarCountLabel.text) < currentinfo.StrengthenNeedStar)
			{
				MessageWindow.MessageBox.Show("需要的星星不足，不能强化",MessageButtonType.Ok,null);
				return;
			}
			if(int.Parse(FoodCountLabel.text) == 0)
			{
				MessageWindow.MessageBox.Show("当前没有食物，不能强化",MessageButtonType.Ok,null);
				return;
			}

			// UIButton.current is the button whose click is being handled. It stays disabled until
			// the coroutine ends, which blocks a second strengthening run.
			UIButton btn = UIButton.current;
			btn.isEnabled = false;
			StartCoroutine(StartStrengthen(btn,currentinfo));
		}
	}
	
	/// <summary>
	/// Collects the owned foods that Global.GetFoodInfoAll knows, sorts them by ascending
	/// CookGrowthValue, and consumes them one at a time until the needed experience is reached.
	/// Example: need 100 and have 60, with three foods worth 15 and two worth 30. Experience goes
	/// 75, 90, 105, then is clamped to 100, and both 30-value foods are left. Player data receives
	/// each food's full value, 105 in total; the clamped local value only drives the bar.
	/// </summary>
	IEnumerator StartStrengthen(UIButton button, TurretInfo currentinfo)
	{
		bool isOver= false;
		int oldEmpiricalValue = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.StrengthenEmpirical,currentinfo.TurretId);
		int currentEmpirical = oldEmpiricalValue;

		List<PlayerPrefsDataValue> curPlayerFood = Global.Player.GetPlayerDataByType(PlayerDataType.Food);
		List<TempFoodCount> curFoods = new List<TempFoodCount>();
		foreach(PlayerPrefsDataValue food in curPlayerFood)
		{
			FoodInfo f = Global.GetFoodInfoAll().FirstOrDefault(food1=>food1.FoodId == food.KeyId);
			if(f != null)
			{
				curFoods.Add(new TempFoodCount(){Food = f,Count = food.Quantity});
			}
		}

		List<TempFoodCount> curFoodsTemp = curFoods.OrderBy(food => food.Food.CookGrowthValue).ToList();
		foreach(TempFoodCount food in curFoodsTemp)
		{
			for(int i = 1; i <= food.Count; i++)
			{
				currentEmpirical += food.Food.CookGrowthValue;
				Global.Player.SetPlayerData(PlayerDataType.Food,food.Food.FoodId,-1,true);
				FoodCountLabel.text = (int.Parse(FoodCountLabel.text) - 1).ToString();
				Global.Player.SetPlayerData(PlayerDataType.StrengthenEmpirical,currentinfo.TurretId,food.Food.CookGrowthValue,true);
				if(currentEmpirical >= currentinfo.StrengthenNeedEmpirical)
				{
					currentEmpirical = currentinfo.StrengthenNeedEmpirical;
					isOver = true;
					break;
				}
			}
			if(isOver)
			{
				break;
			}
		}

		// The gain is split into ten bar steps 0.2 s apart. For example, (100 - 60) / 100 / 10 =
		// 0.04 per step.
		float value = ((float)currentEmpirical - (float)oldEmpiricalValue)/(float)currentinfo.StrengthenNeedEmpirical / 10;
		for(int i = 0; i < 10; i++)
		{
			turretEmpiricalBar.fillAmount += value;
			yield return new WaitForSeconds(0.2f);
		}
		// The button is re-enabled whether or not strengthening finished. If the food runs out
		// first, the turret stays unstrengthened and keeps the partial experience.
		button.isEnabled = true;
		if(isOver)
		{
			// Marks the turret strengthened, switches the detail view to the strengthened layout
			// and shows the grid item's marker.
			Global.Player.SetPlayerData(PlayerDataType.TurretStrengthen,currentinfo.TurretId,1,false);
			MessageWindow.MessageBox.Show("恭喜你，强化炮塔成功",MessageButtonType.Ok,null);
			InitYesStrengthenTurret(currentinfo);
			Transform oldItem = TurretGrid.transform.FindChild("Item" + currentinfo.TurretId);
			oldItem.FindChild("Strengthen").gameObject.SetActive(true);
		}
		yield return null;
	}

	public void DiamondStrengthenButtonClick()
	{
		// The balance is read before the dialog opens. The callback treats a result above 0 as
		// confirmation, then checks the cost, deducts it and stores the strengthen flag.
		int diamondCount = Global.Player.GetDiamond();
		
		if(currentTurretId != 0)
		{
			TurretInfo currentinfo = null;
			foreach(TurretInfo t in turrets)
			{
				if(t.TurretId == currentTurretId)
				{
					currentinfo = t;
					break;
				}
			}
			MessageWindow.MessageBox.Show("强化需要扣除"+currentinfo.StrengthenNeedDiamond + "个钻石，你确定强化？", MessageButtonType.OkCancel, delegate(int result) {
				if(result > 0)
				{
					if(diamondCount < currentinfo.StrengthenNeedDiamond)
					{
						MessageWindow.MessageBox.Show("钻石不足，请充值",MessageButtonType.Ok,null);
						return;
					}
					Global.Player.SetDiamond(-currentinfo.StrengthenNeedDiamond);
					Global.Player.SetPlayerData(PlayerDataType.TurretStrengthen,currentinfo.TurretId,1,false);
					MessageWindow.MessageBox.Show("恭喜你，强化炮塔成功",MessageButtonType.Ok,null);
					InitYesStrengthenTurret(currentinfo);
					Transform oldItem = TurretGrid.transform.FindChild("Item" + currentinfo.TurretId);
					oldItem.FindChild("Strengthen").gameObject.SetActive(true);
				}
			});
		}
	}
	
	public void DiamondUnLockBtnClick()
	{
		// Follows the same confirm, check and deduct flow as diamond strengthening, but stores
		// HideTurretUnLock. Afterwards, only the grid item's Lock marker and the unlock button are
		// updated.
		int diamondCount = Global.Player.GetDiamond();
		
		if(currentTurretId != 0)
		{
			TurretInfo currentinfo = null;
			foreach(TurretInfo t in turrets)
			{
				if(t.TurretId == currentTurretId)
				{
					currentinfo = t;
					break;
				}
			}
			MessageWindow.MessageBox.Show("解锁需要扣除"+currentinfo.UnLockNeedDiamond + "个钻石，你确定解锁？", MessageButtonType.OkCancel, delegate(int result) {
				if(result > 0)
				{
					if(diamondCount < currentinfo.UnLockNeedDiamond)
					{
						MessageWindow.MessageBox.Show("钻石不足，请充值",MessageButtonType.Ok,null);
						return;
					}
					Global.Player.SetDiamond(-currentinfo.UnLockNeedDiamond);
					Global.Player.SetPlayerData(PlayerDataType.HideTurretUnLock,currentinfo.TurretId,1,false);
					MessageWindow.MessageBox.Show("恭喜你，隐藏炮塔解锁成功",MessageButtonType.Ok,null);
					Transform oldItem = TurretGrid.transform.FindChild("Item" + currentinfo.TurretId);
					oldItem.FindChild("Lock").gameObject.SetActive(false);
					DiamondUnLockBtn.SetActive(false);
				}
			});
		}
	}
}
