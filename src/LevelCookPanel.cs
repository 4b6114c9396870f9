/*
 * Shows a level's cook panel: Init looks up the food set for levelid, puts its id on the cook
 * button and its image on FoodSprite, then tweens the panel open and starts the "Cook" tutorial.
 * While shown, Update cycles the eye and slobber sprites. OnCookButton raises a static event, so
 * subscribers hear it from any instance.
 */
using System.Linq;
using UnityEngine;

public class LevelCookPanel : MonoBehaviour 
{
    /// <summary>
    /// Must be set before Init, which looks up the level's food with it.
    /// </summary>
    [HideInInspector]
    public int levelid;

    public UISprite UIEye1;
    public UISprite UIEye2;

    public UISprite Slobber;

    public GameObject CookButton;

    public UISprite FoodSprite;

    private bool isShow = false;

    private float timeIncrement = 0;

    public delegate void CookButtonHandler();
    /// <summary>
    /// Static, so handlers stay attached across panel instances until they are removed.
    /// </summary>
    public static event CookButtonHandler onCookButtonE;

    private int eyeIndex = 1;

    private int slobberIndex = 1;

    private void Start()
    {
        gameObject.transform.localPosition = new Vector3(0, 30, 0);
    }

    private void Update()
    {
        if(isShow)
        {
            timeIncrement += Time.deltaTime;
            // Both animations step once 0.8 s have passed; the timer is reset to zero, so any
            // leftover time is dropped.
            if(timeIncrement > 0.8)
            {
                EyeAnimation();
                SlobberAnimation();
                timeIncrement = 0;
            }
        }
    }

    private void EyeAnimation()
    {
        // Alternates "eye01" and "eye02" on both eyes.
        UIEye1.spriteName = "eye0" + eyeIndex;
        UIEye2.spriteName = "eye0" + eyeIndex;
        eyeIndex++;
        if(eyeIndex >2)
            eyeIndex = 1;
    }

    private void SlobberAnimation()
    {
        // Cycles "koushui01" through "koushui03".
        Slobber.spriteName = "koushui0" + slobberIndex;
        slobberIndex++;
        if(slobberIndex > 3)
            slobberIndex = 1;
    }

    public void OnCookButton()
    {
        if(onCookButtonE != null)
        {
            onCookButtonE();
        }
    }

    public void Init()
    {
        InitLevelFood();
        Show();
    }

    private void InitLevelFood()
    {
        LevelSelectFood lsf = Global.DB.GetLevelSelectFoodByLevelId(levelid);
        // If the level has no food entry or the food can't be found, the button and sprite keep
        // their previous values.
        if(lsf != null)
        {
            FoodInfo info = Global.GetFoodInfoAll().FirstOrDefault(f => f.FoodId == lsf.FoodId);
            if(info != null)
            {
                CookButton.GetComponent<CookingButtonClick>().FoodId = lsf.FoodId;
                UISpriteData data = FoodSprite.atlas.GetSprite(info.ImgName);
                if (data == null)
                {
                    // Falls back to "food_002" when the atlas has no sprite with the food's image
                    // name.
                    FoodSprite.spriteName = "food_002";
                }
                else
                {
                    FoodSprite.spriteName = info.ImgName;
                }
            }
        }
    }

    private void Show()
    {
        isShow = true;
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "delay", 0.1f,
                                               "easetype", iTween.EaseType.easeOutBack, "oncomplete", "ShowTweenEnd"));
    }

    private void ShowTweenEnd()
    {
        if (TutorialManage.instance != null)
        {
            TutorialManage.instance.OnShowTutorial("Cook");
        }
    }

    public bool IsPanelShow()
    {
        return isShow;
    }

    public void Hide()
    {
        isShow = false;
        gameObject.SetActive(false);
    }
}
