/*
 * Runs a cooking panel. A dish fills up to four material slots, each with a buy button. Cooking
 * can start from the start button or a device shake once every slot is covered and gold covers the
 * cook price. Starting spends the materials and gold and adds the dish and its growth value at
 * once. Update then animates the progress bar in 0.1-second ticks toward the new total, opening a
 * new bar segment at each turret threshold. Finishing chains coroutines and iTween callbacks: a
 * growth popup, then either the unlock panel or a star animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

/// <summary>
/// 烹饪界面
/// </summary>
public class FoodCookingPanel : MonoBehaviour {
	[HideInInspector]
	public GameObject invokeObj;

	/// <summary>
	/// Each static event is raised through its On method below, and only when it has at least one
	/// subscriber; NewTurretPanelShow also checks whether the completion event has any.
	/// </summary>
	public delegate void CookingFoodHandler();
	public static event CookingFoodHandler onCookingFoodE;

	public delegate void BuyMaterialHandler();
	public static event BuyMaterialHandler onBuyMaterialE;

	public delegate void StartCookingFoodHandler();
	public static event StartCookingFoodHandler onStartCookingFoodE;

	public delegate void CompleteCookingFoodHandler();
	public static event CompleteCookingFoodHandler onCompleteCookingFoodE;

	/// <summary>
	/// Raised from ShowTweenEnd, once the Show scale-in has finished.
	/// </summary>
	public static void OnCookingFood(){
		if(onCookingFoodE != null) {
			onCookingFoodE();
		}
	}

	/// <summary>
	/// Raised by FoodMaterialContentItem after each single purchase.
	/// </summary>
	public static void OnBuyMaterial(){
		if(onBuyMaterialE != null) {
			onBuyMaterialE();
		}
	}

	/// <summary>
	/// Raised at the end of StartButtonClick, after resources are spent and the animation is
	/// placed.
	/// </summary>
	public static void OnStartCookingFood(){
		if(onStartCookingFoodE != null) {
			onStartCookingFoodE();
		}
	}

	/// <summary>
	/// Raised from HideGrowthValueTweenEnd after the unlock panel or star animation has been
	/// started.
	/// </summary>
	public static void OnCompleteCookingFood(){
		if(onCompleteCookingFoodE != null) {
			onCompleteCookingFoodE();
		}
	}

	public GameObject UIFoodMaterialContent;

	public UISprite UIProgressBar;

	public UILabel UIProgressBarValue;

	[HideInInspector]
	private int currentFoodId = 0;

	public GameObject FoodSprite;

	public GameObject UISelectFood;

	public UILabel UIGrowthValue;

	public UILabel UIGold;

	public UILabel FoodName;

	public UIButton StartButton;

	public UIButton DepotButton;

	public GameObject UISelectFoodButton;

	public NewTurretTip NewTurretPanel;

	public GameObject Stars;

	public GameObject UIGril2;

	public BackpackPanel Backpack;

	public GameObject UIcook;

	public GameObject UInocook;

	public ShopWindow Shop;

	public GameObject GoldIcon;

	public Transform GrowthValueTween;

	/// <summary>
	/// Dish in the pot; null means an empty pot, which makes IsCanStatrCooking return without
	/// touching the start button. It is cleared again when cooking finishes.
	/// </summary>
	public FoodInfo CurrentCookingFood;

	public UISprite NextTurretSprite;

	[HideInInspector]
	public List<TempFoodContent> currentFoodContent;

	/// <summary>
	/// 进度条增长比例
	/// </summary>
	private float barIncrementByGrowthValue;

	/// <summary>
	/// Growth values of the current and next turret thresholds that bound the bar segment; Update
	/// compares growth with endValue to open a new segment.
	/// </summary>
	private int startValue;

	private int endValue;

	/// <summary>
	/// True from StartButtonClick until the growth total is reached; while true, Update advances
	/// the bar and AddGoldButtonClick is ignored.
	/// </summary>
	private bool cooking;

	/// <summary>
	/// Seconds accumulated toward the next 0.1-second tick; reset to zero on each tick, so any time
	/// beyond 0.1 is dropped.
	/// </summary>
	private float timeIncrement;

	/// <summary>
	/// Growth value the bar animates toward: player growth before cooking plus the dish's
	/// CookGrowthValue.
	/// </summary>
	private int totalGrowthValue;

	/// <summary>
	/// Growth value currently shown on the bar, advanced by growthValueIncrement on each tick.
	/// </summary>
	private float oldGrowthValue;


	/// <summary>
	/// Fill amount added to the bar per tick; see ResetBar.
	/// </summary>
	private float barIncrement;

	//每0.1秒增加的成长值
	private float growthValueIncrement;

	/// <summary>
	/// Recomputed by UpdateMaterialBuy: reset to true, then cleared by any visible buy button or,
	/// in IsCanStatrCooking, by too little gold.
	/// </summary>
	private bool isStatrCooking = true;

	//手机震动
	private float old_y;
	private float old_x;
	private float old_z;

	private float new_x;
	private float new_y;
	private float new_z;

	//差值
	private float d_x;
	private float d_y;
	private float d_z;
	/// <summary>
	/// Per-axis rise in acceleration between two frames that counts as a shake; only increases are
	/// compared, so a drop of any size is ignored.
	/// </summary>
	private float d_max_y = 1.5f;
	private float d_max_x = 1.5f;
	private float d_max_z = 1.5f;

	/// <summary>
	/// Turrets whose threshold is crossed during the current bar animation; recreated on each start
	/// and, when non-empty, handed to NewTurretPanel.
	/// </summary>
	private List<TurretInfo> newturrets;

	/// <summary>
	/// Result of UnLockChowHound for the last start; a non-null value also routes the finish to the
	/// unlock panel.
	/// </summary>
	private ChowHoundInfo chowHoundInfo;

	/// <summary>
	/// Child of GrowthValueTween, found in ShowGrowthValueTween and scaled by the popup coroutine.
	/// </summary>
	Transform Content;

	private int cuisineid = 0;
	private int foodtypeid = 0;

	void Start() {
		// Places the panel at its parent's origin when the object first starts.
		this.gameObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// 开始烹饪,空锅
	/// </summary>
	public void CookingFood(GameObject obj){
		// Empty-pot entry: shows the no-cook view, clears the dish and draws the bar for the
		// player's current growth without starting any cooking.
		UInocook.SetActive(true);
		UIcook.SetActive(false);
		Show();
		invokeObj = obj;
		CurrentCookingFood = null;
		currentFoodId = 0;
		FoodName.text = string.Empty;
		UpdatePlayerResource();
		InitNewTurretBar(Global.Player.GetPlayerGrowthValue());
	}

	/// <summary>
	/// 开始烹饪,锅里放着面
	/// </summary>
	public void CookingFood(int FoodId,GameObject obj){
		// Entry with a dish: the cook view is shown at once, while the clouds on the empty-pot
		// view part after a one-second delay and HideUInoCook then hides that view.
		PlayerCloudTween();//人走云开
		
		UIcook.SetActive(true);
		Transform FoodSelectButton2 = UIcook.transform.FindChild("FoodSelectButton2");
		if (FoodSelectButton2 != null) {
			FoodSelectButton2.gameObject.SetActive (true);
		}
		Show();
		cuisineid = 0;
		foodtypeid = 0;
		invokeObj = obj;
		// FirstOrDefault yields null for an unknown FoodId, and InitFoodCooking reads FoodName
		// from this value.
		CurrentCookingFood = Global.GetFoodInfoAll().FirstOrDefault(food => food.FoodId == FoodId);
		InitFoodCooking(FoodId);
		currentFoodId = FoodId;
		UpdatePlayerResource();
		InitNewTurretBar(Global.Player.GetPlayerGrowthValue());
	}

	/// <summary>
	/// 初始化烹饪界面上的食材信息
	/// </summary>
	/// <param name="foodid">Foodid.</param>
	private void InitFoodCooking(int foodid){
		// All slots are hidden first, so slots not refilled below stay hidden and
		// UpdateMaterialBuy skips them.
		ClearedFoodMaterialContentList ();
		FoodName.text = CurrentCookingFood.FoodName;
		UISprite smallImg = FoodSprite.GetComponent<UISprite>();
		UISpriteData sprite = smallImg.atlas.GetSprite(CurrentCookingFood.ImgName);
		// Falls back to a fixed sprite name when the atlas lacks the dish's image.
		if(sprite == null){
			smallImg.spriteName = "food_002";
		}else{
			smallImg.spriteName = CurrentCookingFood.ImgName;
		}

		List<FoodMaterialContent> list = Global.DB.GetFoodMaterialContentByFoodId (foodid);
		if (list != null) {
			currentFoodContent = new List<TempFoodContent> ();
			for (int i = 0; i < list.Count; i++) {
				MaterialInfo info = Global.DB.GetMaterialInfoByID (list [i].MaterialId);
				if (info == null)
					continue;
				// Only list positions 0 to 3 get a slot, the child with the same index; a material
				// missing from the database leaves its slot hidden.
				if (i < 4) {
					UIFoodMaterialContent.transform.GetChild (i).gameObject.SetActive (true);
					// SetPlayerData reads this name back with Substring(12), which drops the
					// 12-character "FoodMaterial" prefix; for example, "FoodMaterial37" gives 37.
					UIFoodMaterialContent.transform.GetChild (i).gameObject.name = "FoodMaterial" + info.MaterialId;
					Transform uiitem = UIFoodMaterialContent.transform.GetChild (i);
					uiitem.GetComponent<FoodMaterialContentItem> ().material = info;
					uiitem.GetComponent<FoodMaterialContentItem> ().Quantity = list [i].Quantity;
					UISpriteData spriteData = uiitem.GetComponent<UISprite> ().atlas.GetSprite (info.ImgName);
					if (spriteData == null) {
						uiitem.GetComponent<UISprite> ().spriteName = "sc-15";
					} else {
						uiitem.GetComponent<UISprite> ().spriteName = info.ImgName;
					}
					InitFoodMaterialContentItem(info,list[i].Quantity, uiitem);
					TempFoodContent content = new TempFoodContent ();
					content.material = info;
					content.quantity = list [i].Quantity;
					currentFoodContent.Add (content);
				}
			}
		}
		// Refreshes the buy buttons and, through them, the start button.
		UpdateMaterialBuy ();
	}

	//检测是否能烹饪
	private void IsCanStatrCooking(){
		// Does nothing without a dish or while cooking, so the start button keeps its state during
		// the animation.
		if (CurrentCookingFood == null || cooking)
			return;
		// Gold can only clear the flag set by UpdateMaterialBuy and never sets it, so missing
		// materials still keep the button disabled.
		if (Global.Player.GetPlayerGold () < CurrentCookingFood.CookPrice) {
			isStatrCooking = false;
		}
		SetStartButton (isStatrCooking);
		FoodSprite.SetActive (true);
	}

	/// <summary>
	/// 更新材料界面
	/// </summary>
	public void UpdateMaterialBuy(){
		// The flag starts true on each pass, and any slot that still needs a purchase clears it.
		isStatrCooking = true;
		for (int i = 0; i < UIFoodMaterialContent.transform.childCount; i++) {
			GameObject go = UIFoodMaterialContent.transform.GetChild(i).gameObject;
			if(go.activeSelf){
				MaterialInfo material = go.GetComponent<FoodMaterialContentItem>().material;
				int quantity = go.GetComponent<FoodMaterialContentItem>().Quantity;
				UIButton button = go.transform.FindChild("BuyButton").GetComponent<UIButton>();
				GameObject price = go.transform.FindChild("Price").gameObject;
				if(button != null){
					button.gameObject.SetActive(true);
					price.gameObject.SetActive(true);
					UILabel label = go.transform.FindChild("count").GetComponent<UILabel>();
					// The held amount is the part after the slash of the count label. For "3/1", 3
					// is needed and 1 held, so the buy button and the unit price stay visible and
					// cooking is blocked.
					int heldQuantity = int.Parse(label.text.Substring(label.text.IndexOf("/") + 1));
					if(heldQuantity >= quantity){
						button.gameObject.SetActive(false);
						price.gameObject.SetActive(false);
					}
					if(button.gameObject.activeSelf){
						isStatrCooking = false;
						price.GetComponentInChildren<UILabel>().text = material.Price.ToString();
					}
				}
			}
		}
		IsCanStatrCooking ();
	}

	//初始化食材
	private void InitFoodMaterialContentItem(MaterialInfo info,int quantity,Transform uiitem){
		// Writes "required/held" with held capped at required: needing 3 while holding 5 gives
		// "3/3", holding 1 gives "3/1", and no record gives "3/0". Callers parse the part after
		// the slash as the held count.
		UILabel label = uiitem.FindChild("count").GetComponent<UILabel>();
		PlayerPrefsDataValue PPDV = Global.Player.GetPlayerDataByType (PlayerDataType.Material).FirstOrDefault (value => value.KeyId == info.MaterialId);
		if (PPDV   != null) {
			if (PPDV.Quantity >= quantity) {
				label.text = quantity.ToString () + "/" + quantity.ToString ();
			} else {
				label.text = quantity + "/" + PPDV.Quantity;			
			}
		} else {
			label.text = quantity.ToString () + "/0";
		}
	}

	//清空食材栏
	private void ClearedFoodMaterialContentList(){
		// Reactivates each buy button before hiding its slot, so a reused slot starts with its
		// button shown.
		foreach (Transform child in UIFoodMaterialContent.transform) {
			child.transform.FindChild("BuyButton").gameObject.SetActive(true);
			child.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 开始烹饪
	/// </summary>
	public void StartButtonClick(){
		// Disables start, the depot and the second select button for the whole animation; with
		// start disabled, the shake check in Update stops too.
		SetStartButton (false);
		DepotButton.isEnabled = false;
		Transform FoodSelectButton2 = UIcook.transform.FindChild("FoodSelectButton2");
		if (FoodSelectButton2 != null) {
			FoodSelectButton2.gameObject.SetActive (false);
		}
		currentFoodId = 0;
		// The bar runs from current growth to growth plus CookGrowthValue. It is set up before
		// SetPlayerData because that call adds the growth immediately.
		ResetBar(Global.Player.GetPlayerGrowthValue(),Global.Player.GetPlayerGrowthValue() + CurrentCookingFood.CookGrowthValue);		
		int oldvalue = Global.Player.GetPlayerGrowthValue();
		SetPlayerData();
		int newvalue = Global.Player.GetPlayerGrowthValue();//保存烹饪完，能量值不会立刻增加
		// The values before and after adding growth bound the range searched for an unlock from
		// this cook.
		UnLockChowHound (oldvalue, newvalue);
		newturrets = new List<TurretInfo>();
		cooking = true;
		UIGril2.SetActive(false);
		// The cooking animation prefab is placed under the cook view at a fixed position and
		// scale; ShowDownCookingAnimation later finds it by the name "Gril" and destroys it.
		GameObject loadGrid = Resources.Load("Prefabs/Animator/FoodCooking/Gril") as GameObject;
		GameObject objGrid = Instantiate(loadGrid) as GameObject;
		objGrid.name = "Gril";
		objGrid.transform.parent = UIcook.transform;
		objGrid.transform.localPosition = new Vector2 (-20.04569f,-156.6098f);
		objGrid.transform.localScale = new Vector2 (95,95);
		loadGrid = null;
		Resources.UnloadUnusedAssets();
		OnStartCookingFood();
		AudioManager2.Play("炒菜声音");
	}

	private void ResetBar(int oldGrowthValue,int totalGrowthValue){
		// Sets the steps for a 0.1-second tick. growthValueIncrement spreads CookGrowthValue over
		// CookTime*10 ticks, and barIncrement is the same step as a fraction of the current
		// segment. For CookGrowthValue 50, CookTime 5 and a segment from 100 to 300,
		// barIncrementByGrowthValue is 2. Growth then rises by 1 and fill by 0.005 per tick,
		// totalling 0.25 over 50 ticks, which equals 50/200. Without a dish, only the start and
		// target values change.
		timeIncrement = 0;
		if (CurrentCookingFood != null) {
			barIncrement = CurrentCookingFood.CookGrowthValue / barIncrementByGrowthValue * 0.01f / CurrentCookingFood.CookTime / 10f;
			//每0.1秒增长值
			growthValueIncrement = (float)CurrentCookingFood.CookGrowthValue / (float)CurrentCookingFood.CookTime / 10f;
		}
		this.oldGrowthValue = oldGrowthValue;
		this.totalGrowthValue = totalGrowthValue;
	}

	/// <summary>
	/// 设置玩家信息
	/// </summary>
	private void SetPlayerData(){
		// Deducts from each visible slot the number after the slash, which equals the required
		// amount once every buy button is hidden, so "3/3" deducts 3. The first UILabel under the
		// slot is the one read.
		foreach (Transform child in UIFoodMaterialContent.transform) {
			if(child.gameObject.activeSelf){
				string text = child.gameObject.GetComponentInChildren<UILabel>().text;
				int quantity = int.Parse(text.Substring(text.IndexOf("/") + 1));
				Global.Player.SetPlayerData(PlayerDataType.Material,int.Parse(child.gameObject.name.Substring(12)),  -quantity,true);
			}
		}
		Global.Player.SetPlayerGold (-CurrentCookingFood.CookPrice);
		Global.Player.SetPlayerData (PlayerDataType.Food, CurrentCookingFood.FoodId, 1 ,true);
		if (!Global.NewFoodKeysList.Contains (CurrentCookingFood.FoodId)) {
			Global.NewFoodKeysList.Add(CurrentCookingFood.FoodId);//菜谱显示new
		}
		// Growth is stored at the start; the bar in Update only animates up to it.
		Global.Player.SetPlayerGrowthValue (CurrentCookingFood.CookGrowthValue);
	}

	/// <summary>
	/// 更换食材
	/// </summary>
	public void SelectFoodButtonClick(){
		// Hides this panel and hands its object to FoodSelect.Init.
		Hide();
		UISelectFood.GetComponent<FoodSelect>().Init(this.gameObject);
	}
	void Update () {
		// Shake detection runs only while start is enabled, and StartButtonClick disables it, so
		// one shake starts cooking once.
		if (StartButton.isEnabled) {
			new_y = Input.acceleration.y;
			d_y = new_y - old_y;
			old_y = new_y;

			new_x = Input.acceleration.x;
			d_x = new_x - old_x;
			old_x = new_x;

			new_z = Input.acceleration.z;
			d_z = new_z - old_z;
			old_z = new_z;
			if (d_y > d_max_y || d_x > d_max_x || d_z > d_max_z) {
				Handheld.Vibrate ();
				StartButtonClick();
			}
		}

		if (cooking) {
			timeIncrement += Time.deltaTime;
			// Ticks come from accumulated frame time, so the bar rises by the same steps at any
			// frame rate.
			if (timeIncrement >= 0.1) {
				timeIncrement = 0;
				oldGrowthValue += growthValueIncrement;

				// While the target is not passed, the bar grows by one step. On the tick that
				// passes it, the value and fill are set exactly from startValue, and the finish
				// chain begins.
				if (oldGrowthValue <= totalGrowthValue) {
					UIProgressBarValue.text = ((int)oldGrowthValue).ToString ();
					UIProgressBar.fillAmount += barIncrement;
				} else {
					oldGrowthValue = totalGrowthValue;
					UIProgressBarValue.text = oldGrowthValue.ToString ();
					UIProgressBar.fillAmount = (oldGrowthValue - startValue) / barIncrementByGrowthValue * 0.01f;
					cooking = false;
					CookingFoodFinished ();
				}
				// Reaching the next turret threshold clamps growth to it, records any turret
				// unlocked there and opens a new segment. ResetBar must follow InitNewTurretBar so
				// the fill step uses the new segment width. This check also runs on the finishing
				// tick.
				if (oldGrowthValue >= endValue) {
					oldGrowthValue = endValue;
					UnLockNewTurret (endValue);//检测是否获得新炮塔，


					//获得新炮塔，开新一条进度条
					InitNewTurretBar (endValue);
					ResetBar ((int)oldGrowthValue, totalGrowthValue);
				}
				
			}
		}
	}

	//是否解锁新炮塔
	private void UnLockNewTurret(int newGrowthValue){
		// Adds the turret whose threshold equals the value reached, when the database has one.
		TurretInfo item = Global.DB.GetTurretInfoBynewgrowthvalue (newGrowthValue);
		if (item != null) {
			newturrets.Add(item);
		}
	}

	//是否解锁新面包
	private void UnLockChowHound(int oldvalue,int newvalue){
		// Records and selects the unlock found for this range, if any.
		chowHoundInfo = Global.DB.GetChowHoundInfoByGrowthValue (oldvalue,newvalue);
		if (chowHoundInfo != null) {
			Global.Player.SetPlayerData(PlayerDataType.ChowHoundUnLock,chowHoundInfo.ChowHoundInfoId,1,false);
			Global.Player.SetSelectChowHoundId(chowHoundInfo.ChowHoundInfoId);	
		}
	}


	/// <summary>
	/// 烹饪任务结束
	/// </summary>
	private void CookingFoodFinished(){
		// The popup reads CookGrowthValue before the dish is cleared on the next line, since that
		// read needs it.
		ShowDownCookingAnimation ();
		ClearedFoodMaterialContentList ();
		ShowGrowthValueTween (CurrentCookingFood.CookGrowthValue);
		CurrentCookingFood = null;
	}

	/// <summary>
	/// 显示成长值
	/// </summary>
	/// <param name="growthValue">Growth value.</param>
	private void ShowGrowthValueTween(int growthValue){
		Content = GrowthValueTween.FindChild ("Content");
		// Content starts at zero scale so the coroutine can scale it in.
		Content.localScale = Vector3.zero;
		GrowthValueTween.gameObject.SetActive (true);
		Content.gameObject.SetActive (true);
		Content.GetComponentInChildren<UILabel> ().text = "+" + growthValue;
		StartCoroutine (PlayGrowthValueAnimation ());
	}

	/// <summary>
	/// 获取成长度显示协程
	/// </summary>
	private IEnumerator PlayGrowthValueAnimation(){
		// Timeline: a 0.3 s scale-in, then after 0.5 s the effect appears and player labels and
		// the depot button refresh. After another 2 s the effect is removed, and a 0.3 s scale-out
		// follows, whose iTween callback calls HideGrowthValueTweenEnd by name on this object.
		iTween.ScaleTo (Content.gameObject, iTween.Hash ("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds (0.5f);

		GameObject GrowthValueEffect = Resources.Load("Prefabs/Animator/FoodCooking/GrowthValueEffect") as GameObject;
		GameObject effect = Instantiate(GrowthValueEffect) as GameObject;
		effect.name = "GrowthValueEffect";
		effect.transform.parent = Content;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = new Vector2 (150,150);
		GrowthValueEffect = null;
		Resources.UnloadUnusedAssets();
		UpdatePlayerResource();
		DepotButton.isEnabled = true;
		AudioManager2.Play("经验增长的声音");
		yield return new WaitForSeconds (2f);
		cooking = false;
		currentFoodContent = null;
		Destroy (effect);
		iTween.ScaleTo (Content.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack,"oncomplete","HideGrowthValueTweenEnd","oncompletetarget",this.gameObject));
	
		yield return null;
	}

	private void HideGrowthValueTweenEnd(){
		GrowthValueTween.gameObject.SetActive (false);
		// A recorded turret or a found unlock shows the unlock panel; otherwise the star animation
		// runs. The completion event fires after either has been started.
		if (newturrets.Count > 0 || chowHoundInfo != null) {
		//调炮塔界
			StartCoroutine(NewTurretPanelShow());
		}else{
			CookingTweenEnd ();
		}
		OnCompleteCookingFood();
	}

	/// <summary>
	/// 显示炮塔解锁界面.
	/// </summary>
	private IEnumerator NewTurretPanelShow(){
		// This check runs when the coroutine starts, before OnCompleteCookingFood fires; with
		// subscribers, the panel stays up 3.3 s before hiding.
		if (onCompleteCookingFoodE != null) {
			yield return new WaitForSeconds(3.3f);
		}
		Hide ();
		// The requested dish's roadblock completes here too; the head walks on when the tips close.
		if (Roadblock.madan != null && Roadblock.madan.IsCookFood ()) {
			Roadblock.madan.SetLevelRoadblockComplete();
			Roadblock.madan=null;
		}
		// NewTurretPanel receives this object along with the unlocks.
		NewTurretPanel.Init(newturrets,chowHoundInfo,this.gameObject);
		yield return null;
		
	}


	/// <summary>
	/// 移除烹饪动画
	/// </summary>
	private void ShowDownCookingAnimation(){
		// Also called on cancel, when the animation may not exist, so a missing child is skipped.
		Transform child = UIcook.transform.FindChild ("Gril");
		if (child != null) {
			Destroy (child.gameObject);
		}
		UIGril2.SetActive (true);
	}

	/// <summary>
	/// 取消烹饪
	/// </summary>
	public void CancelCooking(){
		ShowDownCookingAnimation ();
		if (cooking) {
			cooking = false;
		}
		SetStartButton (false);
		DepotButton.isEnabled = true;
		FoodSprite.SetActive (false);
		ClearedFoodMaterialContentList ();
		currentFoodContent = null;
		Hide ();
		
		// On cancel, an active cooking roadblock is marked complete and LevelSelect.HeadObjGoOn is
		// called.
		if (Roadblock.madan != null && Roadblock.madan.IsCookFood ()) {
			Roadblock.madan.SetLevelRoadblockComplete();
			Roadblock.madan=null;
			LevelSelect.HeadObjGoOn();
		}
	}

	public void CloseBtnClicked(){
		AudioManager2.Play("关闭返回");
		CancelCooking();
	}

	/// <summary>
	/// 仓库
	/// </summary>
	public void BackpackButtonClick(){
		Hide();
		Backpack.Init(this.gameObject);
	}



	/// <summary>
	/// 烹饪完成动画
	/// </summary>
	public void CookingTweenEnd(){
		// Starts the star animation, which ends by leaving the cook view.
		StartCoroutine (PlayStarsTween ());		
	}

	/// <summary>
	/// 烹饪评分星级显示动画
	/// </summary>
	private IEnumerator PlayStarsTween(){
		Stars.SetActive (true);
		float interval = 0;
		// Each star pulses alpha to 0.5 and back over 0.8 s, with delays staggered by 0.1 s, so
		// the third star starts 0.2 s after the first.
		foreach (Transform tran in Stars.transform) {
			var ta = tran.gameObject.AddComponent<TweenAlpha>();
			ta.to = 0.5f;
			ta.style = UITweener.Style.PingPong;
			ta.duration = 0.8f;
			ta.delay = interval;
			interval += 0.1f;
		}
		// After 1.5 s the tweens are removed, colours reset to white and ExitCook runs.
		yield return new WaitForSeconds (1.5f);
		StarsTweenEnd ();
		ExitCook ();
	}

	/// <summary>
	/// 烹饪评分星级显示结束
	/// </summary>
	private void StarsTweenEnd(){
		Stars.SetActive (false);
		foreach (Transform tran in Stars.transform) {
			TweenAlpha ta = tran.gameObject.GetComponent<TweenAlpha>();
			if(ta != null){
				Destroy(ta);
			}
			tran.gameObject.GetComponent<UISprite>().color = Color.white;
		}
	}

	private void ExitCook(){
		UIcook.SetActive (false);
		UInocook.SetActive (true);
		FoodName.text = string.Empty;
		if (invokeObj != null) {
			// When opened from one of these two panels, the panel closes itself through
			// CancelCooking after the stars.
			if (invokeObj.name == "LevelInfoPanel" || invokeObj.name == "LevelCookPanel") {
				CancelCooking ();
			}
		}
	}

	public void UpdatePlayerResource(){
		// Reads both values from the player on each call, so growth added at start shows here only
		// when PlayGrowthValueAnimation calls this.
		UIGold.text = Global.Player.GetPlayerGold ().ToString();
		UIGrowthValue.text = Global.Player.GetPlayerGrowthValue ().ToString();
	}

	public void Show(){
		transform.localScale = Vector3.zero;
		gameObject.SetActive (true);
		// When the 0.9 scale is reached, iTween calls ShowTweenEnd by name on this object, which
		// raises OnCookingFood.
		iTween.ScaleTo (this.gameObject,iTween.Hash ("scale",new Vector3(0.9f,0.9f,0.9f),"time",0.3f,"easetype",iTween.EaseType.easeOutBack,"oncomplete","ShowTweenEnd"));
		AudioManager2.Play("界面弹出");
	}

	private void ShowTweenEnd(){
		OnCookingFood();
	}

	private int index = 0;
	/// <summary>
	/// 初始化新的成长条
	/// </summary>
	private void InitNewTurretBar(int growthValue){
		//获取本地数据库中成长值小于当前成长值的最大成长值
		float barMaxValues;
		// The current and next turret for the growth value set the segment ends, and fill is the
		// share already covered. For growth 150 between 100 and 300, that is 50 / 2 * 0.01 = 0.25.
		TurretInfo nextTurret = Global.DB.GetMaxTurretInfoByGrowthValue (growthValue);
		TurretInfo currentTurret = Global.DB.GetMinTurretInfoByGrowthValue (growthValue);
		//如果没有了则证示成长条已经满了?
		if(nextTurret == null){
			// In this case barIncrementByGrowthValue keeps its previous value.
			UIProgressBar.fillAmount = 1;
			NextTurretSprite.gameObject.SetActive(false);
			endValue = 100000;
		}else{
			NextTurretSprite.spriteName = nextTurret.TurretIconName;
			startValue = currentTurret.NeedGrowthValue;
			endValue = nextTurret.NeedGrowthValue;
			barMaxValues = endValue - startValue;
			barIncrementByGrowthValue = barMaxValues * 0.01f;//1%
			UIProgressBar.fillAmount = (growthValue - startValue) / barIncrementByGrowthValue * 0.01f;			
		}
		UIProgressBarValue.text = growthValue.ToString();
	}

	/// <summary>
	/// 隐藏界面
	/// </summary>
	private void Hide(){
		// Resets the clouds to the same positions HideUInoCook uses and removes running cloud
		// tweens, so a later PlayerCloudTween starts from the closed position.
		gameObject.SetActive (false);
		UInocook.SetActive (true);
		Transform Cloud = UInocook.transform.FindChild ("Cloud");
		iTween iLeftcloud = Cloud.transform.GetChild(0).GetComponent<iTween>();
		if (iLeftcloud != null) {
			Destroy(iLeftcloud);
		}
		iTween iRightcloud = Cloud.transform.GetChild(1).GetComponent<iTween>();
		if (iRightcloud != null) {
			Destroy(iRightcloud);
		}
		Cloud.transform.GetChild(0).localPosition = new Vector2 (79.45662f,-195.4917f);
		Cloud.transform.GetChild(1).localPosition = new Vector2 (369.5502f , -182.3454f);
		UISelectFoodButton.SetActive (true);
		gameObject.transform.localScale = Vector3.zero;
		if(TutorialManage.instance != null)
			TutorialManage.instance.OnShowTutorial ("Strengthen");//烹饪1
	}

	/// <summary>
	/// 设置开始按钮
	/// </summary>
	private void SetStartButton(bool isEnabled){
		// Enabling adds a looping punch scale; disabling destroys the iTween component to stop it.
		StartButton.isEnabled = isEnabled;
		if (isEnabled) {
			iTween.PunchScale(StartButton.gameObject,iTween.Hash("amount",new Vector3(0.15f,0.15f,0),"time",1f,"looptype",iTween.LoopType.loop));
		}else{
			Destroy(StartButton.GetComponent<iTween>());
		}
	}

	/// <summary>
	/// 显示购物玩家头走，界面显示
	/// </summary>
	public void PlayerCloudTween(){
		UISelectFoodButton.SetActive (false);//更换食材，取消按钮
		Transform Cloud = UInocook.transform.FindChild ("Cloud");
		// Runs only with exactly two cloud children; the right cloud's callback passes both to
		// HideUInoCook.
		if (Cloud.transform.childCount == 2) {
			iTween.MoveTo(Cloud.transform.GetChild(0).gameObject,iTween.Hash("x",-376f,"time",0.5f,"delay",1f,"islocal",true));
			iTween.MoveTo(Cloud.transform.GetChild(1).gameObject,iTween.Hash("x",760f,"time",0.5f,"delay",1f,"islocal",true,
			                                                                 "oncomplete","HideUInoCook","oncompletetarget",this.gameObject,"oncompleteparams",new Transform[]{Cloud.GetChild(0),Cloud.GetChild(1)}));
		}
	}
	/// <summary>
	/// 隐藏烹饪界面
	/// </summary>
	private void HideUInoCook(Transform[] clouds){
		UInocook.SetActive(false);
		clouds[0].localPosition = new Vector2 (79.45662f,-195.4917f);
		clouds[1].localPosition = new Vector2 (369.5502f , -182.3454f);
		UISelectFoodButton.SetActive (true);
	}

	/// <summary>
	/// 显示金币充值
	/// </summary>
	public void AddGoldButtonClick(){
		if (cooking)
			return;
		GoldInsufficient (2);
	}

	/// <summary>
	/// 显示充值商店，或者仓库界面
	/// </summary>
	/// <param name="result">1 为仓库，其他为商店</param>
	public void GoldInsufficient(int result){
		Hide();
		// 1 opens the backpack; any other value opens the shop with argument 2. The message box in
		// FoodMaterialContentItem passes its result here.
		if (result == 1) {
			Backpack.Init (this.gameObject);
		}else{
			Shop.Show(this.gameObject, 2);
		}
	}

	/// <summary>
	/// 金币增加动画
	/// </summary>
	public void GoldIconTweenBegin(){
		// A punch still running is stopped and the scale reset. index cycles from 0 to 10, giving
		// each new tween a different name.
		iTween punch = GoldIcon.GetComponent<iTween> ();
		if (punch != null) {
			index++;
			iTween.Stop(GoldIcon);
			GoldIcon.transform.localScale = Vector3.one;
			if(index > 10)
				index =0;
		}
		iTween.PunchScale (GoldIcon,iTween.Hash("name","goldicon"+index,"x", 0.5f, "y", 0.5f, "time", 1.5f));
	}

}




/// <summary>
/// Material and required quantity for one filled slot, collected in currentFoodContent.
/// </summary>
public class TempFoodContent{
	public MaterialInfo material;
	public int quantity;
}
