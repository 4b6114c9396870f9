/*
 * A two-tab backpack panel lists the player's materials and foods, rebuilding each list from
 * Global.Player data whenever its tab is selected. Init stores the calling object, refreshes the
 * gold label, scales the panel in and opens the materials tab. Each material row stores its id in
 * its object name ("Material" + id) and its sell price in a label. SellBtnClick reads both back to
 * sell one unit, updates the gold label and the row, raises onSellE and plays a coin animation.
 * Closing clears the "new" marker lists and, when the panel was opened from an object named
 * "FoodCooking", refreshes that panel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BackpackPanel : MonoBehaviour
{
    public GameObject UIMaterialView;
    public GameObject UIFoodView;

    public UIGrid materialTable;
    public UIGrid foodTable;
    public GameObject UIMaterialItem;
    public GameObject UIFoodItem;
    public UIButton MaterialTab;
    public UIButton FoodTab;
    public UILabel UIGold;
    public FoodCookingPanel FoodCooking;
	public GameObject materialSlicedSprite;
	public GameObject foodSlicedSprite;
    public GameObject FoodCount;
    /// <summary>
    /// Set by Init; CloseButtonClick checks its name to decide whether the cooking panel must be
    /// refreshed on close.
    /// </summary>
    [HideInInspector]
    public GameObject invokeObj;
    private UILabel foodCountLabel;

    public delegate void SellHandler();

    public event SellHandler onSellE;


    void Start()
    {
        // The count label is taken from the first child of FoodCount, so that object must have at
        // least one child carrying a UILabel.
        foodCountLabel = FoodCount.transform.GetChild(0).GetComponent<UILabel>();
        EventDelegate.Add(MaterialTab.onClick, MaterialTabClick);
        EventDelegate.Add(FoodTab.onClick, FoodTabClick);
        // Centers the panel under its parent before it is first shown.
        gameObject.transform.localPosition = Vector3.zero;
    }

	/// <summary>
	/// Prefab that JinbiFei clones for each sale; the clone is parented under jinbiPanel.
	/// </summary>
	public GameObject jinbi;
	public Transform jinbiPanel;

    /// <summary>
    /// The order matters: the gold label is refreshed first, then Show activates the panel and
    /// starts the pop-in tween, then MaterialTabClick builds the material rows.
    /// </summary>
    public void Init(GameObject obj)
    {
        invokeObj = obj;
        UpdatePlayerResource();
        Show();
        MaterialTabClick();
    }

    /// <summary>
    /// Food entries whose KeyId has no match in GetFoodInfoAll produce no row and add nothing to
    /// the total. For example, two shown entries with quantities 3 and 2 set the total label to 5.
    /// </summary>
    private void InitPlayerFood()
    {
        ClearedFoodList();
        int foodCount = 0;
        var playerFood = Global.Player.GetPlayerDataByType(PlayerDataType.Food);
        var scrollView = UIFoodView.GetComponent<UIScrollView>();
        foreach (var item in playerFood)
        {
            var tempItem = item;
            var playerFoodItem = Global.GetFoodInfoAll().FirstOrDefault(food => food.FoodId == tempItem.KeyId);
            if (playerFoodItem == null)
                continue;
            var itemFood = (GameObject)Instantiate(UIFoodItem);
            var label = itemFood.transform.FindChild("FoodNameLabel").GetComponent<UILabel>();
            label.text = playerFoodItem.FoodName;
            var countLabel = itemFood.transform.FindChild("CountLabel").GetComponent<UILabel>();
            countLabel.text = (tempItem.Quantity).ToString();
            foodCount += tempItem.Quantity;
			var spriteFood = itemFood.transform.FindChild("FoodSprite").GetComponent<UISprite>();
            var spriteInfo = spriteFood.atlas.GetSprite(playerFoodItem.ImgName);
            // Falls back to a fixed sprite when the atlas has no sprite named after the food's
            // image.
            if (spriteInfo == null)
            {
                spriteFood.spriteName = "food_002";
            }
            else
            {
                spriteFood.spriteName = playerFoodItem.ImgName;
            }
            // Ids in NewFoodKeysList get the "new" marker; CloseButtonClick clears that list, so
            // the markers appear only until the panel is closed.
            if(Global.NewFoodKeysList.Contains(playerFoodItem.FoodId))
            {
                var foodNewSprite = itemFood.transform.FindChild("NewSprite");
                foodNewSprite.gameObject.SetActive(true);
            }
            // Assigning a parent keeps the world scale, so the local scale is reset to 1
            // afterwards to match the grid.
            itemFood.transform.parent = foodTable.transform;
            itemFood.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        foodTable.repositionNow = true;
        foodCountLabel.text = foodCount.ToString();
    }
	//初始化食材
    private void InitPlayerMaterial()
    {
        // Entries with no matching material info, or with a quantity of zero or less, produce no
        // row.
        ClearedMaterialList();
        var playerMaterial = Global.Player.GetPlayerDataByType(PlayerDataType.Material);
        var scrollView = UIMaterialView.GetComponent<UIScrollView>();
        foreach (var item in playerMaterial)
        {
            var tempItem = item;
            var materialInfo = Global.GetMaterialInfoAll().FirstOrDefault(m => m.MaterialId == tempItem.KeyId);
            if (materialInfo == null || tempItem.Quantity <= 0)
                continue;
            var uiMaterialItem = (GameObject)Instantiate(UIMaterialItem);
            // SellBtnClick and UpdateMaterialById depend on this name: "Material" is 8 characters,
            // so Substring(8) on "Material12" yields 12.
            uiMaterialItem.name = "Material" + materialInfo.MaterialId;
            var materialCount = uiMaterialItem.transform.FindChild("MaterialCount").GetComponent<UILabel>();
            materialCount.text = tempItem.Quantity.ToString();
            var sellPriceLabel = uiMaterialItem.transform.FindChild("SellPrice").GetComponent<UILabel>();
            // The sell price is 70% of Price, truncated toward zero; a Price of 15 gives 10.5,
            // which is shown as 10.
            sellPriceLabel.text = ((int)(materialInfo.Price*0.7)).ToString();
            var spriteMaterial = uiMaterialItem.transform.FindChild("MaterialSprite").GetComponent<UISprite>();
            var spriteInfo = spriteMaterial.atlas.GetSprite(materialInfo.ImgName);
            if (spriteInfo == null)
            {
                spriteMaterial.spriteName = "sc-15";
            }
            else
            {
                spriteMaterial.spriteName = materialInfo.ImgName;
            }
            if (Global.NewMateriaKeysList.Contains(materialInfo.MaterialId))
            {
                var materialNewSprite = uiMaterialItem.transform.FindChild("NewSprite");
                materialNewSprite.gameObject.SetActive(true);
            }
            var materialName = uiMaterialItem.transform.FindChild("MaterialName").GetComponent<UILabel>();
            materialName.text = materialInfo.MaterialName;

            var button = uiMaterialItem.GetComponentInChildren<UIButton>();
            // Every row starts unlocked; a material that is already in
            // FoodCooking.currentFoodContent gets its Lock object shown and its button disabled,
            // so it cannot be sold.
            var state = uiMaterialItem.transform.FindChild("Lock");
            state.gameObject.SetActive(false);
            button.isEnabled = true;
			if (FoodCooking.currentFoodContent != null && FoodCooking.currentFoodContent.Count > 0) {
				var fc=FoodCooking.currentFoodContent.FirstOrDefault(fcm=>fcm.material.MaterialId==materialInfo.MaterialId);
				if(fc!=null)
				{
					state.gameObject.SetActive(true);
					button.isEnabled = false;
				}
			}

            // All rows share one handler, which identifies the clicked row through
            // UIButton.current.
            EventDelegate.Add(button.onClick, SellBtnClick);
            uiMaterialItem.transform.parent = materialTable.gameObject.transform;
            uiMaterialItem.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        materialTable.repositionNow = true;
    }


    private void SellBtnClick()
    {
		AudioManager2.Play("金币减少");
        // The clicked button's parent is treated as the row root, so the button must be a direct
        // child of the row object.
        GameObject uiMaterialItem = UIButton.current.transform.parent.gameObject;
        var sellPriceLabel = uiMaterialItem.transform.FindChild("SellPrice").GetComponent<UILabel>();
        string sellPrice = sellPriceLabel.text;
        int materialId = int.Parse(uiMaterialItem.name.Substring(8));
        // Removes one unit of the material, then passes the price shown on the row label to
        // SetPlayerGold.
        Global.Player.SetPlayerData(PlayerDataType.Material, materialId, -1, true);
        Global.Player.SetPlayerGold(int.Parse(sellPrice));
        UpdatePlayerResource();
        // The grid is re-laid out only when the last unit was sold and the row was destroyed.
        if (UpdateMaterialById(materialId, -1))
            materialTable.repositionNow = true;
        OnSell();
		// The coroutine runs up to its first yield straight away, so it reads the row's JinbiPos
		// position before the deferred Destroy from UpdateMaterialById takes effect.
		StartCoroutine(JinbiFei(uiMaterialItem));

    }
	//金币动画
	private IEnumerator JinbiFei(GameObject item)
	{
		// Spawns a coin under jinbiPanel at the sold row's JinbiPos and waits until the end of the
		// frame before calling Play on its Jinbi component.
		GameObject jinbi_s=Instantiate(jinbi) as GameObject;
		jinbi_s.transform.parent=jinbiPanel;
		jinbi_s.transform.localScale=new Vector3 (0.3528797f,0.3528797f,0.3528797f);
		jinbi_s.transform.position=item.GetComponentInChildren<JinbiPos>().transform.position;
		yield return new WaitForEndOfFrame ();
		
		jinbi_s.GetComponent<Jinbi>().Play();
	}

    private void OnSell()
    {
        if (onSellE != null)
        {
            onSellE();
        }
    }

    private bool UpdateMaterialById(int materialid, int value)
    {
        // The count is read back from the row's label rather than from player data. It returns
        // true only when the row was destroyed; if no row is found, it returns false. For example,
        // a label of "1" with a value of -1 gives 0, so the row is destroyed and the method
        // returns true.
        var isChange = false;
        var uiMaterialItem = materialTable.transform.FindChild("Material" + materialid);
        if (uiMaterialItem != null)
        {
            var matrialCount =
                    int.Parse(uiMaterialItem.FindChild("MaterialCount").GetComponent<UILabel>().text);

            matrialCount += value;
            if (matrialCount <= 0)
            {
                Destroy(uiMaterialItem.gameObject);
                isChange = true;
            }
            else
            {
                uiMaterialItem.FindChild("MaterialCount").GetComponent<UILabel>().text = matrialCount.ToString();
            }
        }
        return isChange;
    }

    private void MaterialTabClick()
    {
        // The selected tab gets the "XZ-13" sprite and depth 54, so it draws above the other tab
        // at depth 53; FoodTabClick mirrors these values.
        MaterialTab.gameObject.GetComponent<UISprite>().spriteName = "XZ-13";
        FoodTab.gameObject.GetComponent<UISprite>().spriteName = "XZ-14";
		MaterialTab.gameObject.GetComponent<UISprite> ().depth = 54;
		FoodTab.gameObject.GetComponent<UISprite> ().depth = 53;
		materialSlicedSprite.SetActive (true);
		foodSlicedSprite.SetActive (false);
        UIFoodView.SetActive(false);
        UIMaterialView.SetActive(true);
        // The food total is hidden on this tab; the material list is rebuilt on every tab switch.
        FoodCount.SetActive(false);
        InitPlayerMaterial();
    }

    private void FoodTabClick()
    {
        MaterialTab.gameObject.GetComponent<UISprite>().spriteName = "XZ-14";
        FoodTab.gameObject.GetComponent<UISprite>().spriteName = "XZ-13";
		MaterialTab.gameObject.GetComponent<UISprite> ().depth = 53;
		FoodTab.gameObject.GetComponent<UISprite> ().depth =54;
        materialSlicedSprite.SetActive(false);
        foodSlicedSprite.SetActive(true);
        UIFoodView.SetActive(true);
        UIMaterialView.SetActive(false);
        FoodCount.SetActive(true);
        InitPlayerFood();
    }

    public void CloseButtonClick()
    {
        // The panel is hidden before the "new" lists are cleared; the cooking panel is refreshed
        // only when it opened the backpack.
        AudioManager2.Play("关闭返回");
        Hide();
        Global.NewFoodKeysList.Clear();
        Global.NewMateriaKeysList.Clear();
        if (invokeObj != null && invokeObj.name == "FoodCooking")
        {
            FoodCooking.UpdatePlayerResource();
            // Reopens cooking with the food that was in progress if there is one, otherwise with
            // the overload that takes only the invoking object.
            if (FoodCooking.CurrentCookingFood != null)
                FoodCooking.CookingFood(FoodCooking.CurrentCookingFood.FoodId, FoodCooking.invokeObj);
            else
                FoodCooking.CookingFood(FoodCooking.invokeObj);
        }
        
    }

    private void ClearedFoodList()
    {
        foreach (Transform item in foodTable.transform)
        {
            Destroy(item.gameObject);
        }
    }
    private void ClearedMaterialList()
    {
        foreach (Transform item in materialTable.transform)
        {
            Destroy(item.gameObject);
        }
    }
    void Show()
    {
        // Starts at zero scale and pops to full size over 0.3 s; iTween then calls ShowTweenEnd by
        // name on this object.
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack
            , "oncomplete", "ShowTweenEnd"));
    }

    void ShowTweenEnd()
    {
        // Shows the "Backpack" tutorial step if a tutorial manager exists.
        if (TutorialManage.instance != null)
            TutorialManage.instance.OnShowTutorial("Backpack");
    }

    public void Hide()
    {
        // Resets the material scroll view and removes only the material rows; the food rows stay
        // until the next InitPlayerFood clears them.
        var scrollView = UIMaterialView.GetComponent<UIScrollView>();
        scrollView.ResetPosition();
        gameObject.SetActive(false);
        ClearedMaterialList();
    }

    private void UpdatePlayerResource()
    {
        UIGold.text = Global.Player.GetPlayerGold().ToString();
    }
	
}
