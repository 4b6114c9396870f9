/*
 * A pause-time food basket shows the seeds collected so far, taken from
 * GameControl.gameControl.PlayerGetSeeds. Show records whether the game was already paused, pauses
 * it, and pops the panel in with tweens that ignore the time scale. The list is built after the
 * tween, and then OnShowFoodBasketE is raised. Hide tweens the panel out and resumes the game only
 * if it was not paused before Show.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FoodBasket : MonoBehaviour
{
    public delegate void onShowBasketHandler();
    public event onShowBasketHandler OnShowFoodBasketE;//显示菜篮子后的动作
    public UIGrid grid;
    public GameObject FoodListItem;
    private bool isPause;
    /// <summary>
    /// Replaced by reference in Show, so the rows reflect GameControl's dictionary at that moment.
    /// </summary>
    private Dictionary<int, List<Seed>> playerGetSeed = new Dictionary<int, List<Seed>>();
    void Start()
    {
        gameObject.transform.localPosition = Vector3.zero;
    }

    void Update()
    {

    }

    private void InitFoodList()
    {
        ClearFoodListItem();
        // Each key yields one row built from the first seed in its list, showing the list's length
        // as the count. For example, a key holding 3 seeds gives one row showing "3", and an empty
        // list gives no row.
        foreach (var item in playerGetSeed)
        {
            foreach (var food in item.Value)
            {
                GameObject bItem = (GameObject)Instantiate(FoodListItem);
                bItem.transform.parent = grid.transform;
                bItem.transform.localScale = Vector3.one;
                // The row name uses the material id of the first seed in the list.
                bItem.name = "FoodBasketItem" + food.Material.MaterialId;
                var sprite = bItem.transform.Find("Sprite").GetComponent<UISprite>();
                var spriteInfo = sprite.atlas.GetSprite(food.Material.ImgName);
                if (spriteInfo == null)
                {
                    sprite.spriteName = "sc-15";
                }
                else
                {
                    sprite.spriteName = food.Material.ImgName;
                }
                var useLabel = bItem.transform.Find("GoodName").GetComponentInChildren<UILabel>();
                useLabel.text = food.Material.MaterialName;
                var numLabel = bItem.transform.Find("Number").GetComponentInChildren<UILabel>();
                numLabel.text = item.Value.Count.ToString();
                break;
            }
        }
        grid.repositionNow = true;
    }

    private void BasketTip(int seedCount)
    {
        var labelTip = transform.Find("AnchorCenter/Tip");
        // The empty-basket tip is shown when there are no keys at all, and is hidden otherwise
        // only if it is currently visible.
        if(seedCount==0)
        {
            labelTip.gameObject.SetActive(true);
        }
        else if(labelTip.gameObject.activeInHierarchy==true)
        {
            labelTip.gameObject.SetActive(false);
        }
    }

    private void ClearFoodListItem()
    {
        foreach (Transform item in grid.transform)
        {
            Destroy(item.gameObject);
        }
    }

    public void Show()
    {
		AudioManager2.Play ("界面弹出");
        // Remembered so that HideTweenFinished does not resume a game that was already paused when
        // the basket opened.
        if (GameControl.IsPause())
        {
            isPause = true;
        }
        else
        {
            isPause = false;
        }
        GameControl.GameParuse();
        gameObject.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        playerGetSeed = GameControl.gameControl.PlayerGetSeeds;
        BasketTip(playerGetSeed.Count);
        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.one, "ignoretimescale", true, "time", 0.3f,
            "easetype", iTween.EaseType.easeOutBack
            , "oncomplete", "ShowTweenEnd"));
    }

    void ShowTweenEnd()
    {
        // Rows are built only after the pop-in finishes, and subscribers are notified after the
        // rows exist.
        InitFoodList();
        if (OnShowFoodBasketE != null)
        {
            OnShowFoodBasketE();
        }
    }

    public void Hide()
    {
		AudioManager2.Play ("关闭返回");
        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.zero, "ignoretimescale", true, "time", 0.3f,
            "easetype", iTween.EaseType.easeInBack
            , "oncomplete", "HideTweenFinished"));
    }

    void HideTweenFinished()
    {
        // Resumes only if the game was running before Show; the panel is deactivated in either
        // case.
        if (!isPause)
        {
            GameControl.GameResume();
        }
        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        Hide();
    }

}
