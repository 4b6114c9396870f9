/*
 * Shows the upgrade and sell panel for one selected tower. Show fills both cost labels, turns the
 * panel on and puts it over the tower's screen position, then moves a button sideways when it
 * would run off the top or bottom edge. Every frame RefreshData sets the upgrade icon from the
 * tower's level and the player's resources. Both button handlers act on selectedTower and then
 * Hide the panel. Once a tower is at its level cap, the upgrade button instead uses up
 * TowerVegetable food to boost the tower.
 */
using UnityEngine;

public class UINGUITowerInfo : MonoBehaviour {
	
	public NGUIButton butUpgrade;
	public NGUIButton butSell;
	
	public GameObject SuperTurretEffect;
	
	private UnitTower selectedTower;
	private GameObject thisObj;
	private UILabel upgradeCostLabel;
	private UILabel sellCostLabel;

	private Vector3				upgradePos;
	private Vector3				sellPos;
	
	/// <summary>
	/// The sell button's distance from the panel centre on the y axis, read in Start and reused as
	/// the sideways shift for buttons near an edge.
	/// </summary>
	private int offsetVal;
	
	private Transform	tfUpgradeBackground;
	
	private bool isShowTowerInfo;
	
	
	void Awake(){
		thisObj=gameObject;
		
		UIAnchor[] uiAnchors=thisObj.GetComponentsInChildren<UIAnchor>();
		for(int i=0;i<uiAnchors.Length;i++){
			uiAnchors[i].enabled=true;
		}
		
		UILabel[] uiLabels=thisObj.GetComponentsInChildren<UILabel>();
		for(int i=0;i<uiLabels.Length;i++){
			// assume a root has only 2 lables, 1 for cost, 1 for resource icon 
			if(uiLabels[i].name=="SellCost"){			
				sellCostLabel=uiLabels[i];
			}
			if(uiLabels[i].name=="UpgradeCost"){
				upgradeCostLabel=uiLabels[i];
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		butUpgrade.Init();
		butSell.Init();
		
		// Saved so that Show can restore the layout before it moves any button again.
		upgradePos=butUpgrade.rootT.localPosition;
		sellPos=butSell.rootT.localPosition;
		offsetVal = (int)Mathf.Abs(butSell.rootT.transform.localPosition.y);
		
		tfUpgradeBackground=butUpgrade.rootObj.transform.FindChild("UpgradeBackground");
		
		Utility.SetActive(thisObj, false);
		transform.localPosition=Vector3.zero;
	}

	void Update(){
		if(Time.timeScale	==0 ){
			return;
		}
		RefreshData();
	}
	
	public	void OnSellButton(){
		if(selectedTower!=null){
			selectedTower.Sell();

			UINGUI.isShowTowerButton=false;
			Hide();
		}
	}
	
	public	void OnUpgradeButton(){
		if(selectedTower!=null){
			
			// At the cap the upgrade button boosts the tower, but only if food is left; with no
			// food nothing is spent and the panel still closes.
			if(selectedTower.IsLevelCapped()){
				if(TowerVegetable.instance.IsHaveFood()){
					TowerVegetable.instance.ConsumeVegetable();
					selectedTower.Acceleration(SuperTurretEffect);
				}
				
				GameControl.ClearIndicator();
				BuildManager.ClearBuildPoint();
				UINGUI.isShowTowerButton =false;
			}
			else{
				string result=selectedTower.Upgrade();
				GameControl.ClearSelection();
			}
			
			UINGUI.isShowTowerButton=false;
			Hide();
		}
	}
	
	public bool IsShowTowerInfo(){
		return isShowTowerInfo;
	}
	
	public	void Show(UnitTower tower){
		// Hide runs while the old tower is still selected, so it reports the panel closed.
		if(tower==null){
			Hide();
			return;
		}
		selectedTower=tower;
		
		isShowTowerInfo=true;
		
		// clear out the indicator early, but could delay if want
		BuildManager.ClearIndicator();
		
		// update  upgrade cost 
		int cost=0;
		// A capped tower shows 0 as its upgrade cost.
		if(!tower.IsLevelCapped()){
			cost	= tower.GetCost()[0];
		}
		
		upgradeCostLabel.text=cost.ToString();

		//update cell value
		sellCostLabel.text=tower.GetTowerSellValue()[0].ToString();
		
		// show
		Utility.SetActive(thisObj, true);
		
		// set staff position
		RefreshData();
		
		// Restoring first keeps sideways shifts from piling up over repeated Show calls.
		butUpgrade.rootT.localPosition=upgradePos;
		butSell.rootT.localPosition=sellPos;
		
		Vector3 towerScreenPos=Camera.main.WorldToScreenPoint( selectedTower.gameObject.transform.position );
		// Goes from the tower's world position to the screen through the main camera, then into UI
		// space through the UI camera.
		Vector3 pos=UICamera.currentCamera.ScreenToWorldPoint(towerScreenPos);

		gameObject.transform.position=new Vector2(pos.x, pos.y);
		
		Vector3 gobjScreenPos=butUpgrade.rootObj.transform.position;
		gobjScreenPos=UICamera.currentCamera.WorldToScreenPoint(gobjScreenPos);

		Vector3 gobjScreenPos2=butSell.rootT.transform.position;
		gobjScreenPos2=UICamera.currentCamera.WorldToScreenPoint(gobjScreenPos2);
		
		
		Transform uiT=butUpgrade.rootT;
		Bounds bounds=NGUIMath.CalculateAbsoluteWidgetBounds (uiT);
		
		
		bool isUpgradeBelow=false;
		
		// The upgrade button in the upper half of the screen gives a positive offset, in the lower
		// half a negative one.
		if(gobjScreenPos.y > Screen.height /2 ){
			isUpgradeBelow=true;
		}
		
		Vector3 botLPos=new Vector3(uiT.position.x - bounds.size.x/2, uiT.position.y - bounds.size.y/2, 0);
		Vector3 s1=UICamera.mainCamera.WorldToScreenPoint( botLPos);
		Vector3 topRPos=new Vector3(uiT.position.x + bounds.size.x/2, uiT.position.y + bounds.size.y/2, 0);
		Vector3 s2=UICamera.mainCamera.WorldToScreenPoint( topRPos);
		float width=s2.x - s1.x;
		// Vertical screen distance from the tower to the lower edge of the upgrade button's
		// bounds.
		float towerToSellHeight=(s1.y - towerScreenPos.y);
		
		Vector2 posOffset=Vector2.zero;
		
		int offset = isUpgradeBelow ? offsetVal : -offsetVal;
		
		// If the upgrade button would pass the top edge, it moves to local (±offset, 0): with
		// offsetVal 60 in the upper half and a right-edge overflow, it goes to (-60, 0).
		if(gobjScreenPos.y + width > Screen.height) {
			if((gobjScreenPos.x + width + towerToSellHeight) > Screen.width){
				posOffset	=new Vector2(-offset, 0);
				butUpgrade.rootT.localPosition=posOffset;
			}
			else if((gobjScreenPos.x + width + towerToSellHeight) < Screen.width ){
				posOffset	=new Vector2(offset, 0);
				butUpgrade.rootT.localPosition=posOffset;
			}
		}
		
		// The sell button near the bottom edge uses the opposite signs, so the two buttons end up
		// on opposite sides.
		if(gobjScreenPos2.y - width <0) {
			if((gobjScreenPos2.x + width + towerToSellHeight) > Screen.width){
				posOffset	=new Vector2(offset, 0);
				butSell.rootT.localPosition=posOffset;
			}
			else if((gobjScreenPos2.x + width + towerToSellHeight) <Screen.width ){
				posOffset	=new Vector2(-offset, 0);
				butSell.rootT.localPosition=posOffset;
			}
		}

		GameControl.OnShowTowerInfo();
	}
	
	void RefreshData(){
		// show both, possibly the only selected tower was level 5
		if(selectedTower==null){
			return;
		}
			
		// A capped tower hides the upgrade background and shows one icon when food is available
		// and another when it isn't; an uncapped tower's icon follows whether it is affordable.
		if(selectedTower.IsLevelCapped()){
			// if superturret
			Utility.SetActive(butUpgrade.rootObj, true);

			tfUpgradeBackground.gameObject.SetActive(false);
			
			if(TowerVegetable.instance.IsHaveFood()){
				butUpgrade.rootObj.GetComponent<UISprite>().spriteName="PT-04";	
			}
			else{
				butUpgrade.rootObj.GetComponent<UISprite>().spriteName="icon_05_03";
			}

		}
		else{
			tfUpgradeBackground.gameObject.SetActive(true);
			int[] cost=selectedTower.GetCost();
			if(GameControl.HaveSufficientResource(cost)){
				butUpgrade.rootObj.GetComponent<UISprite>().spriteName="icon_05_01";
			}
			else{
				butUpgrade.rootObj.GetComponent<UISprite>().spriteName="icon_05_04";
			}
	        Utility.SetActive(butUpgrade.rootObj, true);
		}
	}

	
	public	void Hide(){
		
		// Sends the notice only if a tower was shown, then clears the selection, which also stops
		// RefreshData.
		if(selectedTower!=null){
			GameControl.OnHideTowerInfo();
		}
		
		selectedTower=null;
		isShowTowerInfo=false;
		
		Utility.SetActive(thisObj, false);
	}
}
