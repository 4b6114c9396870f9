/*
 * Runs a tabbed help panel with four pages, each split into a sliding Top strip and a Bottom bar
 * holding page labels and arrows. A tab click slides the page container up, and when that tween
 * ends TabSwitchUpTweenEnd swaps in the matching page and bounces the container back down. The
 * arrows slide the current page's Top strip sideways in 350-unit steps and update the page label.
 * Init must run before the arrows are used, since it selects the Game tab and sets the current
 * page and labels.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour
{
    public GameObject GamePage;
    public GameObject TurretPage;
    public GameObject MonsterPage;
    public GameObject SeedPage;

    public GameObject Buttons;

    /// <summary>
    /// Top and Bottom children of each page, looked up the first time that page is shown and cached
    /// afterwards.
    /// </summary>
    private GameObject GamePageTop;
    private GameObject GamePageBottom;

    private GameObject TurretPageTop;
    private GameObject TurretPageBottom;

    private GameObject MonsterPageTop;
    private GameObject MonsterPageBottom;

    private GameObject SeedPageTop;
    private GameObject SeedPageBottom;

    private UIButton currentSelectButton;

    /// <summary>
    /// Page labels and active page of the shown tab; the arrow handlers read them, so they stay
    /// null until a page has been set up.
    /// </summary>
    private UILabel currentTabPage;
    private UILabel currentTotalPage;
    private GameObject currentPage;

    private void Start()
    {
        // Starts hidden; Init shows it.
        gameObject.SetActive(false);
        gameObject.transform.localPosition = Vector3.zero;
    }

    public void Init()
    {
        ResetInterface();
        Show();
    }

    private void ResetInterface()
    {
        if(currentSelectButton != null)
        {
            currentSelectButton.transform.FindChild("Select").gameObject.SetActive(false);
        }
        // Always resets to the Game tab; the empty name makes TabSwitchUpTweenEnd take its default
        // case straight away, with no slide-up tween first.
        currentSelectButton = Buttons.transform.FindChild("GameButton").GetComponent<UIButton>();
        currentSelectButton.transform.FindChild("Select").gameObject.SetActive(true);
        TabSwitchUpTweenEnd(string.Empty);
    }

    private void Show()
    {
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = new Vector3(0,0,1);
        gameObject.SetActive(true);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f,"delay", 0.1f,
                                               "easetype", iTween.EaseType.easeOutBack));
    }

    private void Hide()
    {
        AudioManager2.Play("关闭返回");
        gameObject.SetActive(false);
        gameObject.transform.localScale = new Vector3(0, 0, 1);
    }

    public void TabButtonClick()
    {
        string param = string.Empty;
        // With no current NGUI button the name stays empty and the Game page is shown; clicking
        // the tab that is already selected returns before any tween.
        if (UIButton.current != null)
        {
            AudioManager2.Play("执行操作");
            if (currentSelectButton != null)
            {
                if (currentSelectButton == UIButton.current)
                    return;
                currentSelectButton.transform.FindChild("Select").gameObject.SetActive(false);
            }
            currentSelectButton = UIButton.current;
            currentSelectButton.transform.FindChild("Select").gameObject.SetActive(true);
            param = currentSelectButton.name;
        }

        // Slides the container up to y 610 over 0.3 s; iTween then calls TabSwitchUpTweenEnd on
        // this object with the button name.
        iTween.MoveTo(GamePage.transform.parent.gameObject, iTween.Hash("y", 610f, "time", 0.3f, "islocal", true, "oncomplete", "TabSwitchUpTweenEnd"
                                                                        , "oncompletetarget", this.gameObject, "oncompleteparams", param));
    }

    private void TabSwitchUpTweenEnd(string buttonName)
    {
        // Any name other than the three listed, including an empty one, shows the Game page.
        switch (buttonName)
        {
            case "TurretButton":
                if (TurretPageTop == null)
                {
                    TurretPageTop = TurretPage.transform.FindChild("Top").gameObject;
                    TurretPageBottom = TurretPage.transform.FindChild("Bottom").gameObject;
                }
                InitPage(TurretPage, TurretPageTop, TurretPageBottom);
                break;
            case "MonsterButton":
                if (MonsterPageTop == null)
                {
                    MonsterPageTop = MonsterPage.transform.FindChild("Top").gameObject;
                    MonsterPageBottom = MonsterPage.transform.FindChild("Bottom").gameObject;
                }
                InitPage(MonsterPage, MonsterPageTop, MonsterPageBottom);
                break;
            case "SeedButton":
                if (SeedPageTop == null)
                {
                    SeedPageTop = SeedPage.transform.FindChild("Top").gameObject;
                    SeedPageBottom = SeedPage.transform.FindChild("Bottom").gameObject;
                }
                InitPage(SeedPage, SeedPageTop, SeedPageBottom);
                break;
            default:
                if (GamePageTop == null)
                {
                    GamePageTop = GamePage.transform.FindChild("Top").gameObject;
                    GamePageBottom = GamePage.transform.FindChild("Bottom").gameObject;
                }
                InitPage(GamePage, GamePageTop, GamePageBottom);
                break;
        }
        
        // Drops the container back to y 0 with a bounce after a 0.2 s delay.
        iTween.MoveTo(GamePage.transform.parent.gameObject, iTween.Hash("y", 0f, "time", 0.8f, "islocal", true, "delay", 0.2f,
                                                                        "easetype", iTween.EaseType.easeOutBounce)); 
    }


    private void InitPage(GameObject page, GameObject pageTop, GameObject pageBottom)
    {
        if(currentPage != null)
        {
            currentPage.SetActive(false);
        }
        currentPage = page;
        page.SetActive(true);
        // Puts the Top strip back at x 0, which is page 1, matching the label set just below.
        pageTop.transform.localPosition = Vector3.zero;
        currentTabPage = pageBottom.transform.FindChild("CurrentPage").GetComponent<UILabel>();
        currentTabPage.text = "1";
        currentTabPage.color = new Color32(236,43,34,255);
        currentTotalPage = pageBottom.transform.FindChild("TotalPage").GetComponent<UILabel>();
        UIButton uiLeftButton = pageBottom.transform.FindChild("LeftButton").GetComponent<UIButton>();
        UIButton uiRightButton = pageBottom.transform.FindChild("RightButton").GetComponent<UIButton>();
        // Hooks the arrows each time a page is set up; the handlers act on whichever page is
        // current.
        EventDelegate.Add(uiLeftButton.onClick, OnLeftButtonClick);
        EventDelegate.Add(uiRightButton.onClick, OnRightButtonClick);
    }

    public void OnLeftButtonClick()
    {
        AudioManager2.Play("执行操作");
        // Page 1 is the first page, so left does nothing there.
        if (currentTabPage.text == "1")
            return;
        GameObject page = GetPageTopByCurrentPage();
        int oldpage = int.Parse(currentTabPage.text);
        int currpage = oldpage - 1;

        // Page n sits at x = (n-1) * -350; going from page 3 to 2 targets (3-2) * -350 = -350.
        iTween.MoveTo(page, iTween.Hash("x", (oldpage - 2) * -350f, "islocal", true, "time",0.5f, "easetype",iTween.EaseType.easeInOutBack));
       
        PageTopMoveTweenEnd(currpage);
    }

    public void OnRightButtonClick()
    {
        AudioManager2.Play("执行操作");
        // The total label's first character is dropped before parsing, so a label such as "/4"
        // gives 4.
        int maxpage = int.Parse(currentTotalPage.text.Substring(1));
        int currpage = int.Parse(currentTabPage.text);
        if (currpage == maxpage)
            return;
        int tarpage = currpage + 1;
        GameObject page = GetPageTopByCurrentPage();
        // Going from page 2 to 3 targets 2 * -350 = -700, the position of page 3.
        iTween.MoveTo(page, iTween.Hash("x", currpage * -350f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));

        // The label is updated straight away, while the slide is still running.
        PageTopMoveTweenEnd(tarpage);
    }

    private void PageTopMoveTweenEnd(int page)
    {
        int maxpage = int.Parse(currentTotalPage.text.Substring(1));

        currentTabPage.text = page.ToString();

        // On the last page the number takes the total label's color; on any other page it is red.
        if(page == maxpage)
        {
            currentTabPage.color = currentTotalPage.color;
        }
        else
        {
            currentTabPage.color = new Color32(236, 43, 34, 255);
        }
    }

    private GameObject GetPageTopByCurrentPage()
    {
        GameObject obj = null;
        // Maps the current page, by object name, to its cached Top strip; any other name gives
        // null.
        switch (currentPage.name)
        {
            case "GamePage":
                obj = GamePageTop;
                break;
            case "TurretPage":
                obj = TurretPageTop;
                break;
            case "MonsterPage":
                obj = MonsterPageTop;
                break;
            case "SeedPage":
                obj = SeedPageTop;
                break;
        }
        return obj;
    }
}
