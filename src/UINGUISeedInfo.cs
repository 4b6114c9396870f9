/*
 * Shows the nurse button beside a selected seed unit. Show toggles the panel, places it over the
 * seed's screen position, may shift the button sideways near the top of the screen, then refreshes
 * it. Update repeats that refresh every frame while time scale is not zero, so the sprite and
 * clickability follow maturity and resource changes. Hide restores the seed's own status display,
 * clears the selection and notifies GameControl.
 */
using UnityEngine;

public class UINGUISeedInfo : MonoBehaviour
{
    public NGUIButton butNurse; //有关于提交的Button
    public UILabel nurseCostLabel;//显示提交的价格的
    private UnitSeed selectedSeed;//当前选择的世界树
    private GameObject thisObj;
    private GameObject costLabelParent;//前面黄色的容器
    private int offsetVal;//提交化学试剂的Button的文本偏移
    void Awake()
    {
        thisObj = gameObject;
    }
    void Start()
    {
        // The button is initialised before the panel is deactivated, and the cost label's parent
        // is cached for RefreshData.
        butNurse.Init();

        Utility.SetActive(thisObj, false);
        transform.localPosition = Vector3.zero;
        costLabelParent = nurseCostLabel.transform.parent.gameObject;
    }
    void Update()
    {
        if (Time.timeScale==0)
        {
            return;
        }
        RefreshData();
    }
    public void OnNurseButton()//点击加速栽树的方法事件
    {

        if (selectedSeed != null)
        {
            // The seed is cleared through Hide, which hands its status display back.
            selectedSeed.StatuButtonOnClick();
            GameControl.ClearSelection();
            Hide();
        }
    }
    public void Show(UnitSeed unit)//显示方法
    {
        // Calling Show again while the panel is open closes it instead of switching seeds.
        if (thisObj.activeSelf)
        {
            Hide();
            return;
        }

        BuildManager.ClearIndicator();
        selectedSeed = unit;
        // A mature seed shows a cost of 0.
        if (unit.IsMature)//如果栽树成熟或早期资源发放成熟了，化学试剂价格显示为0
        {
            nurseCostLabel.text = "0";
        }
        else
        {
            nurseCostLabel.text = unit.seed.MaterialType.SeedNursingEnergy.ToString();
        }
        // The seed's world position goes to screen space through the main camera, then back into
        // the UI camera's world space.
        Vector3 target = Camera.main.WorldToScreenPoint(selectedSeed.gameObject.transform.position);
        Vector3 newtarget = UICamera.currentCamera.ScreenToWorldPoint(target);
        gameObject.transform.position = new Vector2(newtarget.x, newtarget.y);
        Vector3 buttonpos = butNurse.rootObj.transform.position;//提交Button的位置
        Vector3 s = UICamera.currentCamera.WorldToScreenPoint(buttonpos);//Button的中心点
        Transform t = butNurse.rootT;
        Bounds bnd = NGUIMath.CalculateAbsoluteWidgetBounds(t);

        bool IsNegative = false;
        // IsNegative is set when the button's centre lies in the upper half of the screen, and it
        // flips the sign of the sideways offset.
        if (s.y > Screen.height / 2)
        {
            IsNegative = true;
        }
        //设定提交按钮左右边的坐标点
        Vector3 leftbottom = new Vector3(t.position.x - bnd.size.x / 2, t.position.y - bnd.size.y / 2, 0);
        Vector3 leftbottom_screen = UICamera.mainCamera.WorldToScreenPoint(leftbottom);
        Vector3 righttop = new Vector3(t.position.x + bnd.size.x / 2, t.position.y + bnd.size.y / 2, 0);
        Vector3 righttop_screen = UICamera.mainCamera.WorldToScreenPoint(righttop);

        float ScreenWidth = righttop_screen.x - leftbottom_screen.x;//提交按钮的宽度
        float ScreenHeight = leftbottom_screen.y - target.y;//提交按钮的高度
        //确定提交按钮化学试剂坐标x,y
        Vector2 offset = Vector2.zero;
        int relativeoffsetvalue = IsNegative == true ? offsetVal : -offsetVal;
        // The button moves only when its screen y plus its screen width passes the screen height.
        // The side depends on whether x plus width plus height passes the screen width, and an
        // exact match leaves the button where it is.
        if (s.y + ScreenWidth > Screen.height)
        {
            if (s.x + ScreenWidth + ScreenHeight > Screen.width)
            {
                offset = new Vector2(-relativeoffsetvalue, 0);
                butNurse.rootT.localPosition = offset;
            }
            else if (s.x + ScreenWidth + ScreenHeight < Screen.width)
            {
                offset = new Vector2(relativeoffsetvalue, 0);
                butNurse.rootT.localPosition = offset;
            }
        }

        RefreshData();
        Utility.SetActive(thisObj, true);

        unit.HideAllStatus();
        GameControl.OnShowSeedInfo();
    }

    void RefreshData()//根据Button状况显示不同的Button背景图片
    {
        if (selectedSeed == null)
            return;

        // When the seed cannot be upgraded, the button stays visible but cannot be clicked, and
        // the cost is hidden when currentStatus is 2.
        if (!selectedSeed.IsCanUpgrade())//成熟 
        {
            Utility.SetActive(butNurse.rootObj, true);
            butNurse.rootObj.GetComponent<UISprite>().spriteName = "icon_05_03";//isflashready
            butNurse.uiButton.enabled = false;
            if (selectedSeed.currentStatus == 2)
            {
                costLabelParent.SetActive(false);
            }
            else
            {
                costLabelParent.SetActive(true);
            }

        }
        else
        {
            costLabelParent.SetActive(true);
            // Resources are checked with an array that holds only the nursing energy cost.
            var vals = new int[] { selectedSeed.seed.MaterialType.SeedNursingEnergy };
            if (GameControl.HaveSufficientResource(vals))//强能量充足的话是如下的状况
            {
                butNurse.rootObj.GetComponent<UISprite>().spriteName = "icon_05_01";//enable
                butNurse.uiButton.enabled = true;
            }
            else // 不充足是
            {
                butNurse.rootObj.GetComponent<UISprite>().spriteName = "icon_05_04";//disable
                butNurse.uiButton.enabled = false;
            }
            Utility.SetActive(butNurse.rootObj, true);
        }
    }

    public void Hide()//隐藏这个界面方法
    {
        // The null check makes a repeated Hide just deactivate the panel, without a second
        // OnHideSeedInfo call.
        if (selectedSeed != null)
        {
            selectedSeed.ShowCurrentStatus();
            selectedSeed = null;
            GameControl.OnHideSeedInfo();
        }

        Utility.SetActive(thisObj, false);
    }
}
