/*
 * Builds and drives the perk selection panel. After one frame it clones a template button for each
 * perk enabled in this level and a template cost item for each resource, then deactivates itself
 * until Show. Selecting a button fills in the name, description, requirement text and cost icons
 * for that perk, and the unlock button appears only when the perk is available. Buttons and
 * perksList share indices, while PerkManager takes indices into its full perk list, so
 * OnUnlockPerk maps back with IndexOf.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

	
public class UINGUIPerkMenu : MonoBehaviour 
{
	[HideInInspector]
	public  bool isOn;
	public GameObject buttonUnlock; //提交按钮
	public UILabel lbPerkPoint;//屏幕上显示拥有的点数的文本
	public Transform selectedHighlight;//点击按钮时的高亮的显示
	public UISprite lbNameUnderline;//底横线
	public UILabel lbPerkName;
	public UILabel lbPerkDesp;
	public UILabel lbRequire;

	public List<NGUIButton> perkButtons = new List<NGUIButton>();//存储所有的Button

	public List<NGUIRscItem> rscPerkCost = new List<NGUIRscItem>();
	
	private Vector3 rscCostStartPos;//资源消耗显示的起始位置
	
	private Perk selectedPerk;
	private int selectedPerkID;
	private List<Perk> perksList;	// the perks enabled in this level; button i stands for perk i

	public static UINGUIPerkMenu instance;

	private GameObject thisObj;

	void Awake()
	{
		instance = this;
		
		thisObj = gameObject;
		// The panel is parked far above the view until DelayStart has built its contents and moves
		// it back.
		transform.localPosition = new Vector3(0.0f, 50000.0f, 0.0f);
	}

	// Use this for initialization
	void Start ()
	{
		PerkManager manager = FindObjectOfType(typeof(PerkManager)) as PerkManager;
		// Without a PerkManager in the scene, the buttons and cost items are never built.
		if(manager == null)
			return;
		
		StartCoroutine( DelayStart() );
	}

	IEnumerator DelayStart()
	{
		// Waiting one frame makes perks and resources get read after the other objects' Start
		// calls have run.
		yield return null;
		
		InitPerkButton();
		InitResourceItem();
		
		
		transform.localPosition = Vector3.zero;
		
		//fix the ui box to its anchors
		UIAnchor[] anchors = thisObj.GetComponentsInChildren<UIAnchor>();
		// Anchors are enabled while the panel is active and centred, before it is hidden again.
		for(int i = 0; i < anchors.Length;i++)
			anchors[i].enabled = true;
		
		Utility.SetActive(thisObj, false);
	}
	
	
	//初始化按钮，从第几行第几列开始顺序排列按钮
	void InitPerkButton()
	{
        // A copy, so the manager's list and the perk ids into it stay whole.
        perksList = new List<Perk>(PerkManager.GetAllPerks());

        int i = 0;
        int j = 0;

        for (int k = 0; k < perksList.Count; k++ )
        {
            // Perks disabled in this level are dropped, and k steps back so the element that
            // shifted into slot k is checked too.
            if (!perksList[k].enableInlvl)
            {
                perksList.RemoveAt(k);
                k--;
            }
        }

        for(int n = 0; n < perksList.Count; n++)
		{
            // perkButtons must start with only the template at index 0, so each Add lands at index
            // n.
            if (n == 0)
            {
                perkButtons[n].Init();
            }
            else
            {
                // i counts columns and j counts rows, ten per row. Perk 1 goes to (70,0), perk 9
                // to (630,0), and perk 10 wraps to (0,-70).
                Vector3 startPos = new Vector3(i * 70, (-j * 70), 0f);
                perkButtons.Add(perkButtons[0].CloneItem("ButtonAbility" + (n + 1), startPos));
            }

            UIEventListener.Get(perkButtons[n].rootObj).onClick += this.OnPerkButton;
				
			i++;
			if(i == 10)
			{					//每行10个button
				i = 0;
				j += 1;
			}
		}
		
		UpdateAllPerkButtons();
	}
	
	
	void InitResourceItem()//初始化资源类型的物品
	{
		Resource[] rscs = GameControl.GetResourceList();
		
		for(int i = 0; i < rscs.Length; i++)
		{
			if(i == 0)
			{
				// This uses the same template scheme as the buttons, spaced 60 apart. rscPerkCost
				// index i matches resource index i, which the perk cost arrays also use.
				rscPerkCost[i].Init();
			}
			else
			{
				rscPerkCost.Add(rscPerkCost[0].CloneItem("ResourceItem" + (i+1), new Vector3(i * 60 , 0f, 0)));
			}

			rscPerkCost[i].icon.spriteName = rscs[i].iconName;
		}
		
		rscCostStartPos = rscPerkCost[0].rootT.localPosition;
	}
	
	/// <summary>
	/// Buttons are matched by index to the perks enabled in this level, as InitPerkButton lists them.
	/// </summary>
	void UpdateAllPerkButtons()//更改按钮的显示背景图片（已解锁，未解锁，未开启三种状态）
	{
		for(int i = 0; i < perksList.Count; i++)
		{
			var perk = perksList[i];
			if(perk.unlocked)
				perkButtons[i].spriteIcon.spriteName = perk.iconUnlockedName;
			else
			{
				// Any non-zero availability result marks the perk as unavailable.
				if( perk.IsAvailable() != 0)
					perkButtons[i].spriteIcon.spriteName = perk.iconUnavailableName;
				else
					perkButtons[i].spriteIcon.spriteName = perk.iconName;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{	
		
	}
	
	public void OnPerkButton(GameObject butObj)//选中点击的按钮并显示其信息
	{
		int buttonID = GetButtonID(butObj);
		selectedHighlight.localPosition = perkButtons[buttonID].rootT.localPosition;
		
		selectedPerk = perksList[buttonID];
                
		selectedPerkID = buttonID;
		
		UpdatePerkInfo();
		
	}
	
	int GetButtonID(GameObject butObj)//点击图标获得按钮的索引
	{
		for(int i = 0; i < perkButtons.Count; i++)
		{
			if(butObj == perkButtons[i].rootObj)
				return i;
		}
		
		// An object that matches no button falls back to 0, which selects the first perk.
		return 0;
	}
	
	public void OnUnlockPerk()//点击提交按钮触发的事件：
	{
		// PerkManager takes an index into its full list, while selectedPerkID indexes the filtered
		// list and the buttons.
		if(PerkManager.Unlock(PerkManager.GetAllPerks().IndexOf(selectedPerk)))
		{
			Utility.SetActive(buttonUnlock, false);
		
			NGUIButton button = perkButtons[selectedPerkID];
			// The unlocked icon is applied only if the atlas contains that sprite.
			if(button.spriteIcon.atlas.GetSprite(selectedPerk.iconUnlockedName) != null)
				button.spriteIcon.spriteName = selectedPerk.iconUnlockedName;
		
			UpdatePerkInfo();
		
			UpdateAllPerkButtons();
		
			lbPerkPoint.text = "Perk Point: " + PerkManager.perkPoint;
		
			UINGUI.DisplayMessage(selectedPerk.name+ " has been unlocked");
		}
	}
	
	private void UpdatePerkInfo()//根据不同的选择更新左右两侧文字显示相应的内容
	{
		int result = selectedPerk.IsAvailable();
		string availableDesp = string.Empty;
		if(result > 0)
			availableDesp = " (Unavailable)";
		
		if(selectedPerk.unlocked)
			availableDesp = " (Unlocked)";
		
		lbPerkName.text = selectedPerk.name;
		// The underline is sized from the bare name, before the status suffix is appended.
		lbNameUnderline.width = (int)lbPerkName.printedSize.x + 2;
		lbPerkName.text += availableDesp;
		
		lbPerkDesp.text = selectedPerk.desp;
		lbRequire.text = string.Empty;
		
		if(!selectedPerk.unlocked)
		{
			int[] costArray = selectedPerk.costs;//这个按钮按了需要的资源的数组
			
			int costCount = 0;
			for(int i = 0; i < costArray.Length; i++) //对资源进行刷新并统计必须的资源数量
			{
				// Only costs above zero get a visible item. Zero costs are written as "0", which
				// the layout loop below uses to skip them.
				if(costArray[i] > 0)
				{
					rscPerkCost[i].label.text = costArray[i].ToString();
					costCount++;
					Utility.SetActive(rscPerkCost[i].rootObj, true);
				}
				else
				{
					rscPerkCost[i].label.text = "0";
					Utility.SetActive(rscPerkCost[i].rootObj, false);
				}
			}
			
			for(int i = 0; i < rscPerkCost.Count; i++)
			{
				if(rscPerkCost[i].label.text != "0")
				{
					// Shown items are laid out in steps of 75 and end at the start position. For
					// example, costs {5,0,3} give costCount 2, so item 0 sits 75 left of the start
					// and item 2 sits at the start.
					rscPerkCost[i].rootT.localPosition = rscCostStartPos + new Vector3((-(costCount - 1) * 75) , 0f, 0f); //数量越多越靠左
					costCount--;
					if(costCount < 0)
						break;
				}
				else
					Utility.SetActive(rscPerkCost[i].rootObj, false);
			}
			
			if(result != 0) //说明不能按提交，提交按钮失效
			{
				Utility.SetActive(buttonUnlock, false);
			}
			else //能按提交按钮，提交按钮高亮
			{
				Utility.SetActive(buttonUnlock, true);
			}
			
		}
		
		// A result of 1 means missing prerequisites, named from the full perk list; 2 means a
		// minimum wave; 3 means a minimum number of perk points.
		if(result == 1)
		{
			string text = "Require: ";
			
			List<int> prereq = selectedPerk.prereq;
			int count = 0;
			foreach(int pre in prereq)
			{
				if(count > 0)
					text += ", ";
				
				text += PerkManager.GetAllPerks()[pre].name;
				
				count++;
			}
			
			lbRequire.text = text;
		}
		else if(result == 2)
			lbRequire.text = "Available at wave " + selectedPerk.waveMin;
		else if(result == 3)
			lbRequire.text = "Require "+ selectedPerk.perkMin + " perk points";
		
    }
	

	public void Show()//打开这个页面
	{
		isOn = true;
        // Show always reselects the first enabled perk.
        selectedPerkID = 0;
		selectedPerk = perksList[selectedPerkID];
		
		selectedHighlight.localPosition = perkButtons[selectedPerkID].rootT.localPosition;
		
		lbPerkPoint.text = "Perk Point: " + PerkManager.perkPoint;

		UpdatePerkInfo();
		
		Utility.SetActive(thisObj, true);
	}
	
	public void Hide()//关闭这个页面
	{
		isOn = false;
        Utility.SetActive(thisObj, false);
	}
}
