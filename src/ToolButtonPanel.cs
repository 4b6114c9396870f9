/*
 * Drives the in-level tool bar: each button handler plays a sound and opens its panel, changes
 * scene or resets saved data. Start disables the menu buttons, then re-enables them from the
 * player's stored menu id, which unlocks more buttons as it grows. OnMenu advances that id from
 * the last level reached, and OnShowMenu enables the newly unlocked buttons. Both events gain
 * their handlers only in Start, so raising them earlier calls nothing.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;

public class ToolButtonPanel : MonoBehaviour {
    public delegate void onMenuHandler();
    public event onMenuHandler onMenuE;

    public delegate void onShowMenuHandler();
    public event onShowMenuHandler onShowMenuE;


   public FoodSelect foodSelect;
    public FoodCookingPanel foodCook;
   public BackpackPanel backpack;
    public ShopWindow  shop;

    /// <summary>
    /// Set in Awake; a later instance replaces it.
    /// </summary>
    public  static ToolButtonPanel instance;
	Transform cookFoodBut;
	Transform backpackBut;
	Transform cookbookBut;
	Transform shopBut;
	Transform helpBut;
	Transform panel;
	void Awake ()
	{
           instance = this;
		
	}
	
    /// <summary>
    /// 制作食物按钮，打开制作食物面板
    /// </summary>
    public void CookFoodButtonClick()
    {

        AudioManager2.Play("界面弹出");
        foodCook.CookingFood(null);
    }
    /// <summary>
    /// 选择食物按钮，打开选择食物面板
    /// </summary>
    public void FoodSelectButtonClick()
    {
        AudioManager2.Play("界面弹出");
        foodSelect.Init(null);
    }
    /// <summary>
    /// 返回主界面按钮
    /// </summary>
    public void HomeButtonClick()
    {
        AudioManager2.Play("关闭返回");
       
        // Records the target scene and the current one before switching to the scene named
        // loading.
        Global.loadLevelName = "Main";
        Global.currentLevelName = Application.loadedLevelName;

        Application.LoadLevel("loading");
    }
    /// <summary>
    /// 背包按钮
    /// </summary>
    public void BackpackButtonClick()
    {
        AudioManager2.Play("界面弹出");
        backpack.Init(null);
    }
    /// <summary>
    /// 商店按钮
    /// </summary>
    public void ShopButtonClick()
    {
        AudioManager2.Play("界面弹出");
        shop.Show(null,1);
    }
    /// <summary>
    /// 体验按钮
    /// </summary>
    public void DemoButtonClick()
    {
        GameObject  levelInfoPanelObj = transform.parent.gameObject.transform.FindChild("LevelInfoPanel").gameObject;
        LevelInfoPanel levelInfoPanel = levelInfoPanelObj.GetComponent<LevelInfoPanel>();
        // Fixes the level id to 16 and sets the demo flag before Init runs.
        levelInfoPanel.levelid= 16;
        Global.IsDemo = true;
        levelInfoPanel .Init  ();


    }
    /// <summary>
    /// 重置按钮
    /// </summary>
    public void ResetButtonClick(){
        // Wipes every PlayerPrefs key first, so the resources and version written next are not
        // deleted.
        PlayerPrefs.DeleteAll();
        Global.Player.InitPlayerResource();
        Global.Player.SetVersion(Global.PlayerVersion);
    }



	void Start () {

        
        panel = transform.Find("Panel");
	    helpBut = panel.Find("HelpButton");
		backpackBut = panel.Find("BackpackButton");
		cookFoodBut = panel.Find("CookFoodButton");
		cookbookBut = panel.Find("CookbookButton");
		shopBut = panel.Find("ShopButton");

       // All buttons are disabled, then re-enabled by menu id: 1 or less gives help only, 2 adds
       // cook, cookbook and shop, and 3 or more adds backpack too.
       MenuBtnNotEnableAll();

       int menuId = Global.Player.GetMenuId();
       if (menuId <= 1)
       {
           MenuBtnEnable(true, helpBut.GetComponent<UIButton>());
       }
       else if (menuId == 2)
       {
           MenuBtnEnable(true, helpBut.GetComponent<UIButton>());
           MenuBtnEnable(true, cookFoodBut.GetComponent<UIButton>());
           MenuBtnEnable(true, cookbookBut.GetComponent<UIButton>());
           MenuBtnEnable(true, shopBut.GetComponent<UIButton>());

       }
       else
       {
           MenuBtnEnable(true, helpBut.GetComponent<UIButton>());
           MenuBtnEnable(true, cookFoodBut.GetComponent<UIButton>());
           MenuBtnEnable(true, cookbookBut.GetComponent<UIButton>());
           MenuBtnEnable(true, backpackBut.GetComponent<UIButton>());
           MenuBtnEnable(true, shopBut.GetComponent<UIButton>());
       }
       onMenuE += ToolButtonPanel_onMenuE;
       onShowMenuE += ToolButtonPanel_onShowMenuE;
	}

   void ToolButtonPanel_onMenuE()
    {
       int menuid=Global.Player.GetMenuId();
       int lastLevelid = Global.Player.GetPlayerLastLevel();
       // Advances one step per call: menu 1 to 2 when the last level is 4, 2 to 3 at level 5, 3 to
       // 4 at level 6; other pairs change nothing.
       if (menuid == 1 && lastLevelid == 4)
       {
           Global.Player.SetMenu(2);
           
       }
       else if (menuid == 2 && lastLevelid == 5)
       {
           Global.Player.SetMenu(3);
          
       }
       else if (menuid == 3 && lastLevelid == 6)
       {
           Global.Player.SetMenu(4);
         
       }


    }

   void ToolButtonPanel_onShowMenuE()
   {
       int menuid = Global.Player.GetMenuId();
       // Enables only the buttons that ids 2 and 3 add over the previous id, as Start does.
       if (menuid == 2)
       {
           MenuBtnEnable(true, cookFoodBut.GetComponent<UIButton>());
           MenuBtnEnable(true, cookbookBut.GetComponent<UIButton>());
           MenuBtnEnable(true, shopBut.GetComponent<UIButton>());

       }
       else if(menuid==3){
           MenuBtnEnable(true, backpackBut.GetComponent<UIButton>());
       }
   }
   public void OnShowMenu()
   {
       if (onShowMenuE != null)
       {
           onShowMenuE();
       }
   }

   public void OnMenu(){
       if (onMenuE != null)
       {
           onMenuE();
       }
   }
   /// <summary>
   /// Enabled and disabled buttons differ by a digit in the sprite name: enabling turns every 2
   /// into 1, so Shop2 becomes Shop1, and disabling does the reverse.
   /// </summary>
   void  MenuBtnEnable(bool isenable,UIButton btn){
        btn.enabled = isenable;
       string imgName = btn.transform.GetComponent<UISprite>().spriteName;
       string newImgName=string.Empty;
       if (isenable)
       {
           newImgName = imgName.Replace("2", "1");

       }
       else { 
       newImgName = imgName.Replace("1", "2");

       }
        btn.transform.GetComponent<UISprite>().spriteName = newImgName;
    }
   /// <summary>
    /// 禁用所有菜单按钮
   /// </summary>
   void MenuBtnNotEnableAll()
   {
           // Only children of Panel that carry a UIButton are disabled; other children are left as
           // they are.
           foreach (Transform item in panel.transform)
           {

               UIButton button = item.GetComponent<UIButton>();
               if (button != null)
               {
                   MenuBtnEnable(false, button);
               }
           }
   }

}
