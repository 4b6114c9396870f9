/*
 * Builds a food selection panel: a horizontal strip of cuisine tabs led by a recommended tab, a
 * grid of dishes for the chosen tab, and a detail view for the chosen dish. Start wires the tab
 * scroll buttons and fills the tabs. Init records the caller, selects a tab on first use and
 * tweens the panel open. A tab click parses the cuisine id from the tab's name and rebuilds the
 * dish grid, which then selects its first dish. Closing or cooking hides the panel and hands
 * control back to the FoodCooking panel through CookingFood.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class FoodSelect : MonoBehaviour
{
   
    public GameObject FoodType;
    public GameObject FoodTypeItem;

    public GameObject FoodList;
    public GameObject FoodListItem;

    public UILabel FoodDetailedLabel;
    public UILabel FoodNameLabel;
    public FoodCookingPanel FoodCooking;
    public UISprite CurrentFoodSprite;
    [HideInInspector]
    public GameObject invokeObj;

    public GameObject TypeLeftButton;
    public GameObject TypeRightButton;

    public int recommendQuantity;

    public UILabel LockLevelLabel;

    /// <summary>
    /// Tab currently highlighted; FoodTypeClick compares against it to ignore repeat clicks and to
    /// undo the old highlight.
    /// </summary>
    private GameObject currentFoodType;

    /// <summary>
    /// Dish item currently highlighted; CookButtonClick reads the food from it, so nothing cooks
    /// until a dish is selected.
    /// </summary>
    private GameObject currentFoodInfo;

    private UIScrollView foodtypeSv;
    private UIScrollView fooddetailedSv;

    /// <summary>
    /// Cuisine id of the dish list that was built; -1 means no list exists yet, which Init uses to
    /// select a tab only on first open.
    /// </summary>
    private int currentTypeId = -1;

    /// <summary>
    /// Stays 0 within this class, so Init's first selection finds "FoodType0", the recommended tab.
    /// </summary>
    private int cuisineId;

    /// <summary>
    /// Set by FoodTypeMoveButton while a scroll button is held; Update scrolls the tab strip every
    /// frame while either flag is true.
    /// </summary>
    private bool isRightMove;
    private bool isLeftMove;

    public bool isShow;

	private void Start () 
    {
        foodtypeSv = FoodType.transform.parent.gameObject.GetComponent<UIScrollView>();
        fooddetailedSv = FoodDetailedLabel.panel.GetComponent<UIScrollView>();
        UIEventListener.Get(TypeLeftButton).onPress = FoodTypeMoveButton;
        UIEventListener.Get(TypeRightButton).onPress = FoodTypeMoveButton;

        InitFoodTypeGrid();
	}

    /// <summary>
    /// 初始化食物类型列表
    /// </summary>
    private void InitFoodTypeGrid()
    {
        // The recommended tab is named with id 0, which InitFoodListGrid treats as the recommended
        // list rather than a cuisine.
        GameObject recommend = (GameObject)Instantiate(FoodTypeItem);
        recommend.transform.parent = FoodType.transform;
        recommend.transform.localScale = Vector3.one;
        recommend.transform.localPosition = Vector3.zero;
        recommend.name = "FoodType0";
        recommend.GetComponent<UIDragScrollView>().scrollView = foodtypeSv;
        UILabel lb = recommend.transform.FindChild("Label").GetComponent<UILabel>();
        lb.text = "推荐菜";
        lb.color = new Color32(0xc1,0x2f,0x2f,0xff);
        UIEventListener.Get(recommend).onClick = FoodTypeClick;


        foreach (Cuisine cuisine in Global.GetFoodCuisineAll())
        {
            GameObject foodtype = (GameObject)Instantiate(FoodTypeItem);
            foodtype.transform.parent = FoodType.transform;
            foodtype.transform.localScale = Vector3.one;
            foodtype.transform.localPosition = Vector3.zero;
            // The name carries the cuisine id after the 8-character "FoodType" prefix, and
            // FoodTypeClick parses it back from there.
            foodtype.name = "FoodType" + cuisine.CuisineId;
            foodtype.transform.FindChild("Label").GetComponent<UILabel>().text = cuisine.CuisineName;
            UIEventListener.Get(foodtype).onClick = FoodTypeClick;
        }
        // Lets UIGrid lay out the new children on its next update.
        FoodType.GetComponent<UIGrid>().repositionNow = true;
    }

    public void Update()
    {
        // Right moves the content by -20 and left by +20 local units per frame, then clamps it
        // horizontally within the scroll view bounds; right wins if both flags are set.
        if (isRightMove)
        {
            if(foodtypeSv != null)
            {
                foodtypeSv.MoveRelative(new Vector3(-20, 0, 0));
                foodtypeSv.RestrictWithinBounds(false, true, false);
            }
        }
        else if (isLeftMove)
        {
            if (foodtypeSv != null)
            {
                foodtypeSv.MoveRelative(new Vector3(20, 0, 0));
                foodtypeSv.RestrictWithinBounds(false, true, false);
            }
        }
    }

    /// <summary>
    /// 初始化食物分类列表
    /// </summary>
    public void Init(GameObject obj)
    {
        invokeObj = obj;
        if(currentTypeId == -1)
        {
            // On first open only, selects the tab named from cuisineId; later opens keep the
            // previous tab and dish.
            FoodTypeClick(FoodType.transform.FindChild("FoodType"+cuisineId).gameObject);
        }

        Show();
    }

    /// <summary>
    /// 初始化菜单列表
    /// </summary>
    private void InitFoodListGrid(int typeid)
    {
        // Choosing the same tab again skips the rebuild, so the current dish stays selected.
        if (typeid == currentTypeId)
            return;
        currentTypeId = typeid;
        ClearFoodListItem();
        // Positive ids are cuisines; 0, the recommended tab, lists dishes for the player's last
        // level instead.
        if (typeid > 0)
        {
            //分类菜单
            List<FoodInfo> foods = Global.GetFoodInfoAll().Where(f => f.CuisineId == typeid).ToList(); 
            if(foods != null && foods.Count > 0)
            {
                foreach (FoodInfo food in foods)
                {
                    CreateFoodItem(food, 0);
                }
                FoodList.GetComponent<UIGrid>().repositionNow = true;
                // Selects the first dish so the detail view shows this tab's first entry.
                FoodItemClick(FoodList.transform.FindChild("Food" + foods[0].FoodId).gameObject);
            }
        }
        else
        {
            //推荐菜
            List<LevelSelectFood> lsfoods = Global.DB.GetLevelSelectFoodByLevelRange(Global.Player.GetPlayerLastLevel(), recommendQuantity);
            if(lsfoods != null && lsfoods.Count > 0)
            {
                foreach (LevelSelectFood sf in lsfoods)
                {
                    LevelSelectFood lsf = sf;
                    FoodInfo food = Global.GetFoodInfoAll().FirstOrDefault(f=>f.FoodId == lsf.FoodId);
                    // Each entry's level id is passed on so the item can show its lock level.
                    CreateFoodItem(food,lsf.LevelId);
                }
                FoodList.GetComponent<UIGrid>().repositionNow = true;
                // Recommended items are looked up by the "LevelFood" prefix that CreateFoodItem
                // gives when the level id is positive.
                FoodItemClick(FoodList.transform.FindChild("LevelFood"+lsfoods[0].FoodId).gameObject);
            }
        }
    }

    /// <summary>
    /// 创建菜单菜品
    /// </summary>
    private void CreateFoodItem(FoodInfo info, int levelid)
    {
        GameObject foodlist = (GameObject)Instantiate(FoodListItem);
        foodlist.transform.parent = FoodList.transform;
        // A positive level id marks a recommended entry; the prefix chosen here must match the
        // lookups in InitFoodListGrid.
        if (levelid > 0)
        {
            foodlist.name = "LevelFood" + info.FoodId;
        }
        else
        {
            foodlist.name = "Food" + info.FoodId;
        }       
        foodlist.transform.localScale = Vector3.one;
        foodlist.transform.localPosition = Vector3.zero;
        // FoodSelectItem carries the food and level id so FoodItemClick and CookButtonClick can
        // read them back from the clicked object.
        FoodSelectItem fs = foodlist.GetComponent<FoodSelectItem>();
        fs.food = info;
        fs.levelid = levelid;
        foodlist.transform.FindChild("Label").GetComponent<UILabel>().text = info.FoodName;
        UISprite ups = foodlist.transform.FindChild("FoodIcon").GetComponent<UISprite>();

        UISpriteData sprite = ups.atlas.GetSprite(info.ImgName);

        // Falls back to "food_002" when the atlas has no sprite with the food's image name.
        if (sprite == null)
        {
            ups.spriteName = "food_002";
        }
        else
        {
            ups.spriteName = info.ImgName;
        }
        foodlist.transform.FindChild("GourmetValue").GetComponent<UILabel>().text = info.CookGrowthValue.ToString();
        UIEventListener.Get(foodlist).onClick = FoodItemClick;
    
    }

    /// <summary>
    /// 食物类型按钮
    /// </summary>
    private void FoodTypeClick(GameObject go)
    {
        // A repeat click on the highlighted tab does nothing; otherwise the old tab is shrunk
        // back, unselected and masked again before the new one is enlarged to 1.1.
        if (currentFoodType == go)
            return;
        if(currentFoodType != null)
        {
            currentFoodType.transform.localScale = Vector3.one;
            currentFoodType.transform.FindChild("select").gameObject.SetActive(false);
            currentFoodType.transform.FindChild("Mask").gameObject.SetActive(true);
        }
        go.transform.FindChild("select").gameObject.SetActive(true);
        go.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        go.transform.FindChild("Mask").gameObject.SetActive(false);
        currentFoodType = go;
        // Strips the 8-character "FoodType" prefix, so "FoodType12" yields 12 and the recommended
        // "FoodType0" yields 0.
        InitFoodListGrid(int.Parse(go.name.Substring(8)));
        AudioManager2.Play("执行操作");
    }

    /// <summary>
    /// 菜单菜品
    /// </summary>
    private void FoodItemClick(GameObject go)
    {
        if (currentFoodInfo == go)
            return;
        if (currentFoodInfo != null)
        {
            currentFoodInfo.transform.FindChild("select").gameObject.SetActive(false);
            currentFoodInfo.transform.localScale = Vector3.one;
        }
        go.transform.FindChild("select").gameObject.SetActive(true);
        go.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        currentFoodInfo = go;
        FoodSelectItem fs = go.GetComponent<FoodSelectItem>();
        FoodDetailedLabel.text = fs.food.FoodDetailed;
        // Scrolls the description back to the top for each newly chosen dish.
        fooddetailedSv.verticalScrollBar.value = 0f;
        FoodNameLabel.text =  fs.food.FoodName;
        UISpriteData data = CurrentFoodSprite.atlas.GetSprite(fs.food.ImgName);
        if (data == null)
        {
            CurrentFoodSprite.spriteName = "food_002";
        }
        else
        {
            CurrentFoodSprite.spriteName = fs.food.ImgName;
        }

        // The lock level row is shown only for recommended dishes, whose level id is nonzero.
        LockLevelLabel.text = fs.levelid.ToString();
        LockLevelLabel.transform.parent.gameObject.SetActive(fs.levelid == 0 ? false : true);

        AudioManager2.Play("执行操作");
    }

    /// <summary>
    /// 清空MENU列表项
    /// </summary>
    private void ClearFoodListItem()
    {
        // Destroys every child of the list grid before the new items are added.
        foreach(Transform item in FoodList.transform)
        {
            Destroy(item.gameObject);
        }
    }

    public void Hide()
    {
        AudioManager2.Play("关闭返回");
        gameObject.SetActive(false);
        isShow = false;
        gameObject.transform.localScale = new Vector3(0,0,1);
    }

    private void Show()
    {
        transform.localScale = Vector3.zero;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        isShow = true;
        // Grows from zero to full size over 0.3 s; iTween then sends ShowTweenEnd to this object,
        // which starts the "FoodBrowsing" tutorial when a tutorial manager exists.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f,
                                               "easetype", iTween.EaseType.easeOutBack, "oncomplete", "ShowTweenEnd"));
    }

    private void ShowTweenEnd()
    { 
        if(TutorialManage.instance != null)
        {
            TutorialManage.instance.OnShowTutorial("FoodBrowsing");
        }
    }

    public void FoodTypeMoveButton(GameObject g, bool isPress)
    {
        // onPress fires with true on press and false on release, so each flag is true only while
        // its button is held; any button not named "LeftMoveButton" drives the right flag.
        if (g.name == "LeftMoveButton")
        {
            isLeftMove = isPress;
        }
        else
        {
            isRightMove = isPress;
        }
        AudioManager2.Play("执行操作");
    }


    /// <summary>
    /// 关闭
    /// </summary>
    public void CloseButtonClick()
    {
        Hide();
        // Only when the panel was opened from an object named "FoodCooking" does closing refresh
        // resources and reopen that panel's cooking view, with its current food if one is set.
        if (invokeObj != null && invokeObj.name == "FoodCooking")
        {
            FoodCooking.UpdatePlayerResource();
            if (FoodCooking.CurrentCookingFood != null)
            {
                FoodCooking.CookingFood(FoodCooking.CurrentCookingFood.FoodId, FoodCooking.invokeObj);
            }
            else
            {
                FoodCooking.CookingFood(FoodCooking.invokeObj);
            }
        }
    }

    /// <summary>
    /// 选择菜品按钮事件
    /// </summary>
    public void CookButtonClick()
    {
        // With no dish selected, only the sound plays and the panel stays open.
        if (currentFoodInfo != null)
        {
            FoodSelectItem fs = currentFoodInfo.GetComponent<FoodSelectItem>();
            Hide();
            FoodCooking.CookingFood(fs.food.FoodId, FoodCooking.invokeObj);
        }

        AudioManager2.Play("执行操作");
    }
}
