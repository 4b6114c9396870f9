/*
 * Runs the tower build menu. At start it makes one button per tower by cloning the first button,
 * and it adds another whenever PerkManager announces a new tower; a button's index in towerButtons
 * is the index of its tower in BuildManager.GetTowerList. A click maps the button back to its
 * tower through GetButtonID and hands the build to BuildManager according to the build mode. In
 * PointNBuild mode Show places the menu over the build point, and Update then refreshes the list
 * and position about once a second, counting HideSecond down until it hides the menu.
 * UpdateBuildList picks the towers enabled in the level, and RearrangetowerButtons shows those,
 * hides the rest and greys out the ones the player can't afford.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINGUITowerButtons : MonoBehaviour {
	
	/// <summary>
	/// Element 0 must be assigned in the Inspector, because InitButtons and OnExtendTowerButtons
	/// clone every other button from it.
	/// </summary>
	public List<NGUIButton> towerButtons=new List<NGUIButton>();
	
	[HideInInspector]
	public bool	isOn=false;
	public bool	usePieMenu=true;
	
	/// <summary>
	/// Counts one-second refresh ticks, not exact seconds; Show copies it into second.
	/// </summary>
	public int HideSecond=5;
	
	[HideInInspector]
	public int tutorialCost=0;
	
	public		bool			fixTooltipPos=false;
	
	/// <summary>
	/// Ticks left before auto-hide; startTime holds the time of the last tick.
	/// </summary>
	private int	second;
	private	float	startTime;

	private	List<Transform>	activeButtons=new List<Transform>();
	
	public	GameObject 	tooltipObj;
	public	UILabel				lbTowerName;
	public	UILabel				lbTowerDesp;

	public	List<NGUIRscItem>	rscTowerCost=new List<NGUIRscItem>();
	private	List<UISprite>		spBackground=new List<UISprite>();
	
	private Vector3			tooltipPosOffset;

	public	static	UINGUITowerButtons	instance;
	
	private	GameObject	thisObj;
	
	void Awake(){
		// Each Awake overwrites the static reference, so the instance that woke last wins.
		instance=this;
		thisObj=gameObject;

		transform.localPosition=Vector3.zero;
		
		UIAnchor[] uiAnchors=thisObj.GetComponentsInChildren<UIAnchor>();
		for(int i=0;i<uiAnchors.Length;i++){
			uiAnchors[i].enabled=true;
		}
	}
	
	// Use this for initialization
	void Start () {
		InitButtons();	
		
		// Only PointNBuild uses the pie menu; any other mode turns it off, so UpdateBuildMenuPos
		// and the countdown in Update never run.
		if(UINGUI.GetBuildMode()==_BuildMode.PointNBuild){
			BuildManager.InitiateSampleTowers();
			Hide();
		}
		else{
			usePieMenu=false;
		}
	}
	
	void InitButtons(){
		UnitTower[] towerList=BuildManager.GetTowerList();
		
		for(int i=0; i<towerList.Length; i++){
			UnitTower uTower=towerList[i];
			
			if(i==0){
				towerButtons[i].Init();
			}
			else{
				Vector3 butPos=new Vector3(0,0,0);
				
				
				// Clones start at local zero; the UITable reposition at the end of this method
				// lays them out.
				towerButtons.Add(towerButtons[0].CloneItem("ButtonTower"+(i+1), butPos ) );
			}
			
			UIEventListener.Get(towerButtons[i].rootObj).onClick+=OnTowerButton;
			UIEventListener.Get(towerButtons[i].rootObj).onHover+=OnHoverTowerButton;
			
			towerButtons[i].spriteIcon.spriteName=uTower.iconName;
			// The label shows only the first entry of the tower's cost array.
			towerButtons[i].label.text=uTower.GetCost()[0].ToString();
		}
		
		UITable uiTable=gameObject.GetComponentInChildren<UITable>();
		if(uiTable!=null){
			uiTable.repositionNow=true;
		}
		
	}
	
	void OnEnable(){
		PerkManager.onNewTowerE +=OnExtendTowerButtons;
	}
	
	void OnDisable(){
		PerkManager.onNewTowerE -=OnExtendTowerButtons;
	}
	
	public void OnExtendTowerButtons(Perk perk){
		int newPos = towerButtons.Count;
		
		Vector3 butPos=new Vector3(0,0,0);
		
		// The new button takes the next free index, which has to match the new tower's index in
		// GetTowerList: with 4 buttons, the new one is index 3 and reads GetTowerList()[3].
		towerButtons.Add(towerButtons[0].CloneItem("ButtonTower"+(newPos+1), butPos ) );
		
		UIEventListener.Get(towerButtons[newPos].rootObj).onClick+=OnTowerButton;
		UIEventListener.Get(towerButtons[newPos].rootObj).onHover+=OnHoverTowerButton;
		
		towerButtons[newPos].spriteIcon.spriteName=BuildManager.GetTowerList()[newPos].iconName;
		//dont refresh buildmenu until actual towers are extended
		if (UINGUI.GetBuildMode()==_BuildMode.PointNBuild){
			Hide();
		}
	}
	
	public void OnTowerButton(GameObject butObj){
		AudioManager2.Play("执行操作");
		
		// GetButtonID returns 0 for an unknown object, so such a click acts on the first tower.
		int butID=GetButtonID(butObj);
		_BuildMode buildMode=UINGUI.GetBuildMode();
		
		UnitTower[] towerList=BuildManager.GetTowerList();
		UnitTower tower=towerList[butID];
		
		//if tutorial only allow to build tower with preset cost
		if(GameControl.gameControl.IsTutorial){
			if(tutorialCost==0){
				return;
			}
			else if(tower.GetCost()[0]!=tutorialCost){
				return;
			}	
		}
			
		if(buildMode==_BuildMode.DragNDrop){
			string dragStatus=BuildManager.BuildTowerDragNDrop(tower);
			// An empty string means the drag started; any other text is shown to the player as a
			// message.
			if(dragStatus!=""){
				UINGUI.DisplayMessage(dragStatus);
			}
		}
		else if(buildMode==_BuildMode.PointNBuild){
			string result=BuildManager.BuildTowerPointNBuild(tower);
			// Only a successful build clears the sample tower and hides the menu; on failure the
			// menu stays open.
			if(result==""){
				BuildManager.ClearSampleTower();
				Hide();
			}
		}
		// Runs after every click that gets past the tutorial check, even when the build failed.
		UINGUI.isShowTowerButton =false;
		GameControl.OnTowerComplete();
	}
	
	public void OnHoverTowerButton(GameObject butObj, bool state){
	}
	private	int GetButtonID(GameObject butObj){
		int len=towerButtons.Count;
		for(int i=0;i<len;i++){
			if(butObj==towerButtons[i].rootObj){
				return i;
			}
		}
		return 0;
	}
	
	public void Show(){
		second=HideSecond;
		startTime=Time.time;
		isOn=true;
		_BuildMode buildMode=UINGUI.GetBuildMode();
		
		// In DragNDrop mode Show only resets the countdown and sets isOn.
		if(buildMode==_BuildMode.DragNDrop){
		}
		else if(buildMode==_BuildMode.PointNBuild){

			UpdateBuildList();	
			
			UpdateBuildMenuPos();
			
			GameControl.OnShowTowerButton();
		}
		
	}
	
	private	void UpdateBuildMenuPos ()  {
		if(isOn && usePieMenu){
			BuildableInfo buildInfo=BuildManager.GetBuildInfo();
			Vector3 pos=Camera.main.WorldToScreenPoint( buildInfo.position );
			
			Transform menuT=gameObject.transform.GetChild(0);
			Bounds bounds=NGUIMath.CalculateAbsoluteWidgetBounds(menuT);
			
			//open the menu upward when the build point is in the lower half of the screen
			bool isMenuAbove=false;
			// Screen y grows upward, so with Screen.height 768 a build point at y 300 is below 384
			// and the menu opens upward.
			if(pos.y < Screen.height/2){
				isMenuAbove=true;
			}
			
			UITable uiTable=menuT.GetComponent<UITable>();
			if(isMenuAbove){
				uiTable.direction=UITable.Direction.Up;
			}
			else{
				uiTable.direction=UITable.Direction.Down;
			}
			uiTable.repositionNow=true;
			
			// Finds the menu's width in screen pixels by projecting the bottom-left and top-right
			// corners of its widget bounds through the UI camera.
			Vector3 botLPos=new Vector3(menuT.position.x - bounds.size.x/2, menuT.position.y - bounds.size.y/2, 0);
			Vector3 botLScreenPos=UICamera.mainCamera.WorldToScreenPoint(botLPos);
			Vector3 topRPos=new Vector3(menuT.position.x + bounds.size.x/2, menuT.position.y + bounds.size.y/2, 0);
			Vector3 topRScreenPos=UICamera.mainCamera.WorldToScreenPoint(topRPos);
			float width=topRScreenPos.x - botLScreenPos.x;
			
			Vector2 newPos=Vector2.zero;
			int offsetY=isMenuAbove ? 20 : -20;
			
			//keep the menu inside the screen horizontally
			if(pos.x + width/2 > Screen.width){
				newPos=new Vector2(pos.x - width + 20, pos.y + offsetY);
			}
			else if(pos.x - width/2 < 0){
				newPos=new Vector2(pos.x - 20, pos.y + offsetY);
			}
			else{
				newPos=new Vector2(pos.x - width/2, pos.y + offsetY);
			}
			
			// newPos is a screen point with z 0, turned back into a UI world position.
			gameObject.transform.position=UICamera.mainCamera.ScreenToWorldPoint(newPos);
		
		}
	}
	
	public void Hide(){
		// Sends the notice only when the menu was open, so repeated Hide calls don't report it
		// twice.
		if(isOn){
			GameControl.OnHideTowerButton();
		}
		
		isOn=false;
		activeButtons=new List<Transform>();
		// The menu is parked off to the side instead of being deactivated.
		thisObj.transform.localPosition=new Vector3(600,600,0);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale	==0 ){
			return;
		}
		
		if(GameControl.IsPause()){
            return;   
        }
        
        // With time stopped, the game paused or a tutorial running, the countdown stops and the
        // menu stays open.
        if(GameControl.gameControl.IsTutorial){
        	return;
        }
        
		if(isOn && usePieMenu){
			// With HideSecond 5, five ticks about a second apart bring second to 0 and the next
			// frame hides the menu, about five seconds after Show. Each tick also re-greys the
			// buttons as resources change.
			if(second<=0){
				Hide();
				BuildManager.ClearBuildPoint();
				UINGUI.isShowTowerButton =false;
			}
			else if(Time.time - startTime > 1){
				UpdateBuildList();
				
				UpdateBuildMenuPos();
				startTime=Time.time;
				second--;
			}
		}
	}
	
	/// <summary>
	/// Spreads num points evenly on a circle whose circumference is about 2.1 × size per point.
	/// With num 4 and size 40, radius = 336 / 2π ≈ 53.5 and the steps are 0, 90, 180 and 270
	/// degrees, starting at pos.y - radius. The step uses integer division, so num 7 gives 51
	/// degrees. A single point goes 20 units above pos.
	/// </summary>
	public Vector2[] GetPieMenuPos(int num, Vector3 pos, int size){
		if(num==1){
			return	new Vector2[]{ pos + new Vector3(0,20,0) };
		}
	
		float radius = num*size*2.1f/(2*Mathf.PI);
		int divisionNum = Mathf.Max(1, num-1);
		float divisionDegree = 360/(divisionNum+1);
		
		Vector2[] satelitePos=new Vector2[num];
		
		int evenFix = num%2;
		float headFix=-0* evenFix;
		
		for(int i=0; i<num;i++){
			float x = pos.x + radius * Mathf.Sin( headFix*Mathf.Deg2Rad+  i * divisionDegree* Mathf.PI/180.0f);
			float y = pos.y + radius * -Mathf.Cos(  headFix * Mathf.Deg2Rad+ i * divisionDegree* Mathf.PI/180.0f);
			
			satelitePos[i]  =new Vector2(x,y);
		}
		return	satelitePos;
	}
	
	/// <summary>
	/// Returns the shift that keeps items of size sizeX × sizeY inside the screen margins: positive
	/// when an item crosses the left or top edge, negative for the right or bottom, and the largest
	/// amount wins on each axis. With sizeX 60 and an item at x 20, 20 &lt; 32 gives a shiftX of 30
	/// - 20 + 2 = 12.
	/// </summary>
	public Vector2 CheckShiftPiePos(Vector2[] satelitePos, int sizeX, int sizeY){
		float shiftX=0.0f;
		float shiftY=0.0f;
		
		int topMargin=25;
		int botMargin=2;
		
		int leftMargin=2;
		int rightMargin=2;
		
		foreach(Vector2 satPos in satelitePos){
			if(satPos.x <sizeX/2 + leftMargin){
				float dx=sizeX/2 - satPos.x + leftMargin;
				if(dx>shiftX) shiftX=dx;
			}
			else if(satPos.x >Screen.width - sizeX /2 - rightMargin ){
				float dx=Screen.width - satPos.x - sizeX/2 - rightMargin;
				if(dx<shiftX) shiftX=dx;
			}
			
			if(satPos.y <sizeY/2 + topMargin){
				float dy=-(satPos.y - sizeY/2 - topMargin);
				if(dy>shiftY) shiftY=dy;
			}
			else if(satPos.y >Screen.height - sizeY/2 - botMargin){
				float dy=Screen.height - satPos.y -sizeY/2 - botMargin;
				if(dy<shiftY) shiftY=dy;
			}
		}
		
		return new Vector2(shiftX, shiftY);
	}
	
	public	void UpdateBuildList(){
		UnitTower[] towerList=BuildManager.GetTowerList();
		
		// Sized for every tower; only the first activeCount slots are filled.
		int[] tempList=new int[towerList.Length];
		
		int activeCount=0;
		for(int i=0; i<towerList.Length ;i++){
			UnitTower tower=towerList[i];
			// The first availability entry with a matching ID decides; a tower with no matching
			// entry is left out.
			foreach(TowerAvailability towerAvai in BuildManager.buildManager.towerAvaiList){
				if(towerAvai.ID ==tower.prefabID){
					if(towerAvai.enabledInLvl){
						tempList[activeCount]=i;
						activeCount++;
					}
					break;
				}
			}
		}
		
		// With four towers where tower 1 is disabled, the result is {0, 2, 3}.
		currentBuildList=new int[activeCount];
		for(int i=0; i<currentBuildList.Length;i++){
			currentBuildList[i]=tempList[i];
		}
		
		RearrangetowerButtons();
		
	}
	
	/// <summary>
	/// Indexes of the towers buildable now; UpdateBuildList writes it and RearrangetowerButtons
	/// reads it.
	/// </summary>
	private int[] currentBuildList=new int[0];
	
	public	void RearrangetowerButtons(){
		activeButtons=new List<Transform>();
		//move it around.
		UnitTower[] towerList=BuildManager.GetTowerList();
		
		for(int i=0; i<towerButtons.Count; i++){
			bool isfound=false;
			for(int j=0; j<currentBuildList.Length; j++){
				if(i==currentBuildList[j]){//tower i should be active at this moment
					
					Transform buttonTS=towerButtons[i].rootT;
					
					if(GameControl.gameControl.IsTutorial){
						UILabel label=buttonTS.GetComponentInChildren<UILabel>();
						// Parses the first child label as the cost, so that label must hold a
						// number. The indexes in currentBuildList are distinct, so a skipped
						// button stays not found and gets hidden.
						if (int.Parse(label.text) > tutorialCost){
							continue;
						}
					}	
					
					if(!usePieMenu){
						Vector3 butPos=Vector3.zero;
						// Without the pie menu every shown button is stacked on button 0; the
						// table reposition below lays them out.
						buttonTS.localPosition=towerButtons[0].rootT.localPosition + butPos;
					}
					UnitTower towerInfo=towerList[i];
					
					int[] cost = towerInfo.GetCost();
					GameObject greyIconObj=buttonTS.FindChild("GreyIcon").gameObject;
					// An affordable tower gets a working button; otherwise the button is disabled
					// and its GreyIcon child is shown.
					if(GameControl.HaveSufficientResource(cost)){
						towerButtons[i].uiButton.enabled=true;
						greyIconObj.SetActive(false);
					}
					else{
						towerButtons[i].uiButton.enabled=false;
						greyIconObj.SetActive(true);
					}
					
					activeButtons.Add(buttonTS);
					isfound=true;
					break;
				}
			}
			if(!isfound){
				Utility.SetActive(towerButtons[i].rootObj, false);
			}
			else{
				Utility.SetActive(towerButtons[i].rootObj, true);
			}
		}
		
		UITable uiTable=gameObject.GetComponentInChildren<UITable>();
		if(uiTable!=null){
			uiTable.repositionNow=true;
		}
	}
}
