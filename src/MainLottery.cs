/*
 * Runs the world-map prize wheel, which costs DiamondConsume diamonds per spin. Start builds the
 * slot table once from the WorldMap-type entries and prints the cost on the start button.
 * OnStartButtonClick offers the shop when diamonds are short. Otherwise it draws a slot, deducts
 * the cost, grants the prize, resets both speeds and clears isStop so Update spins the wheel to
 * the prize angle. When the wheel stops, both buttons come back on and the window stays open for
 * another spin. CloseButtonClick removes any leftover effect and icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MainLottery : MonoBehaviour {

    public Transform Winning;
    public Transform WinningContent;
    public Transform Turntable;

    public GameObject RedLight;
    public GameObject YellowLight;

    /// <summary>
    /// Also shown as the start button's label by Start.
    /// </summary>
    public int DiamondConsume = 2;
    public UIButton CloseButton;
    public UIButton StartButton;

    public ShopWindow Shop;

    private bool isStop = true;
    private float speed = 1000f;
    private float startSpeed;
    /// <summary>
    /// 100 slots. Each prize fills as many slots as its LotteryProbability, so probabilities act as
    /// percentages. For example, 30 and 70 fill slots 0–29 and 30–99. Slots left unfilled hold 0
    /// and are never drawn, so a total under 100 is shared out among the prizes.
    /// </summary>
    private int[] LotteryLists = new int[100];
    private List<LotteryInfo> lotteryItems;
    /// <summary>
    /// Indexed by LotteryInfoID - 9, so the IDs here start at 9. For example, ID 10 uses
    /// LotteryItemsAngle[1].
    /// </summary>
    public int[] LotteryItemsAngle;
    private LotteryInfo Prize;

    void Start()
    {
        // Built once when the window first starts. Later spins reuse this table.
        lotteryItems = Global.DB.GetLotteryInfoByType((int)LotteryType.WorldMap);
        int index = 0;
        foreach (LotteryInfo lottery in lotteryItems)
        {
            for (int j = 0; j < lottery.LotteryProbability; j++)
            {
                LotteryLists[index] = lottery.LotteryInfoID;
                index++;
            }
        }

        StartButton.transform.GetComponentInChildren<UILabel>().text = DiamondConsume.ToString();
    }

    void Update()
    {
        if (!isStop)
        {
            // Both speeds are reset per spin. startSpeed climbs 20 per frame from 0 past 1000,
            // speed falls by 20 per frame from 1000 to 40, and the wheel then creeps at 40°/s
            // until it is within 2° of the prize angle.
            if (startSpeed <= 1000)
            {
                Turntable.Rotate(new Vector3(0, 0, -1), Time.deltaTime * startSpeed);
                startSpeed = startSpeed + 20;
            }
            else if (speed > 50)
            {
                Turntable.Rotate(new Vector3(0, 0, -1), Time.deltaTime * speed);
                speed = speed - 20;
            }
            else
            {
                int angle = (int)Turntable.localRotation.eulerAngles.z;
                if (angle >= LotteryItemsAngle[Prize.LotteryInfoID - 9] - 2 &&
                    angle <= LotteryItemsAngle[Prize.LotteryInfoID - 9] + 2)
                {
                    isStop = true;
                    StopLightAnimation();
                    ShowWinning();
                    // Both buttons are re-enabled and the window stays open so the player can spin
                    // again.
                    CloseButton.isEnabled = true;
                    StartButton.isEnabled = true;
                }
                else
                {
                    Turntable.Rotate(new Vector3(0, 0, -1), Time.deltaTime * speed);
                }
            }
        }
    }

    public void CloseButtonClick()
    {
        AudioManager2.Play("关闭返回");
        isStop = true;
        // Closing stops the win animation, so its effect and icon are removed here.
        Transform effect = WinningContent.FindChild("GrowthValueEffect");
        if (effect != null) Destroy(effect.gameObject);
        // The banner is active only after ShowWinning has added the "icon" child, so
        // HideWinningTweenEnd can find it.
        if (Winning.gameObject.activeSelf) HideWinningTweenEnd();
        gameObject.SetActive(false);
    }

    public void OnStartButtonClick()
    {
        AudioManager2.Play("执行操作");
        if (Global.Player.GetDiamond() < DiamondConsume)
        {
            MessageWindow.MessageBox.Show("钻石不足,是否需要购买！",MessageButtonType.Ok,(int result)=>
            {
                // A result above 0 closes the wheel and opens the shop with this object and 1.
                if(result > 0)
                {
                    CloseButtonClick();
                    Shop.Show(gameObject,1);
                }
            });
            return;
        }

        // Both buttons are disabled so no second spin or close can happen mid-spin.
        StartButton.isEnabled = false;
        CloseButton.isEnabled = false;

        // One drawn number picks the slot, among the filled ones.
        List<int> rands = Global.GenerateNumber(0, lotteryItems.Sum(l => l.LotteryProbability) - 1, 1, 0);
        int index = rands[0];
        int LotteryItemID = LotteryLists[index];

        // The cost is taken after the draw and before the prize is granted. SetDiamond gets a
        // negative amount here and the prize quantity in ReceivePrizes.
        Global.Player.SetDiamond(-DiamondConsume);

        foreach (LotteryInfo lottery in lotteryItems)
        {
            if (LotteryItemID == lottery.LotteryInfoID)
            {
                Prize = lottery;
                ReceivePrizes();
                PlayLightAnimation();
                // Restarts all three spin phases for this draw.
                speed = 1000;
                startSpeed = 0;
                isStop = false;
                break;
            }
        }
        AudioManager2.Play("抽奖转盘旋转声");

    }

    /// <summary>
    /// 将物品发给玩家
    /// </summary>
    private void ReceivePrizes()
    {
        if (Prize != null)
        {
            // Any type other than these three grants nothing. For "Ability", TargerId picks the
            // skill.
            switch (Prize.LotteryType)
            {
                case "Diamond":
                    Global.Player.SetDiamond(Prize.Quantity);
                    break;
                case "Gold":
                    Global.Player.SetPlayerGold(Prize.Quantity);
                    break;
                case "Ability":
                    Global.Player.SetPlayerData(PlayerDataType.Skill, Prize.TargerId, Prize.Quantity, true);
                    break;
            }
        }
    }

    /// <summary>
    /// 开始灯光动画
    /// </summary>
    private void PlayLightAnimation()
    {
        foreach (Transform light in RedLight.transform)
        {
            UISpriteAnimation ani = light.GetComponent<UISpriteAnimation>();
            ani.enabled = true;
        }

        foreach (Transform light in YellowLight.transform)
        {
            UISpriteAnimation ani = light.GetComponent<UISpriteAnimation>();
            ani.enabled = true;
        }
    }

    /// <summary>
    /// 停止灯光动画
    /// </summary>
    private void StopLightAnimation()
    {
        foreach (Transform light in RedLight.transform)
        {
            UISpriteAnimation ani = light.GetComponent<UISpriteAnimation>();
            ani.enabled = false;
        }

        foreach (Transform light in YellowLight.transform)
        {
            UISpriteAnimation ani = light.GetComponent<UISpriteAnimation>();
            ani.enabled = false;
        }
    }

    /// <summary>
    /// 显示获奖信息
    /// </summary>
    private void ShowWinning()
    {
        // The prize's wheel child is named "Item" plus the ID. Its sprite is copied as an icon
        // into WinningContent.
        Transform Item = Turntable.FindChild("Item" + Prize.LotteryInfoID);
        UISprite img = Item.GetComponent<UISprite>();
        UISprite icon = NGUITools.AddSprite(WinningContent.gameObject, img.atlas, img.spriteName);
        icon.transform.localPosition = new Vector3(0, 25, 0);
        icon.depth = 20;
        icon.name = "icon";

        WinningContent.FindChild("Count").GetComponent<UILabel>().text = "X" + Prize.Quantity;

        WinningContent.localScale = Vector3.zero;
        WinningContent.gameObject.SetActive(true);
        Winning.gameObject.SetActive(true);

        StartCoroutine(PlayWinningAnimation());
    }

    //播放获奖者动画
    private IEnumerator PlayWinningAnimation()
    {
        iTween.ScaleTo(WinningContent.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        yield return new WaitForSeconds(0.5f);

        GameObject GrowthValueEffect = Resources.Load("Prefabs/Animator/FoodCooking/GrowthValueEffect") as GameObject;
        GameObject effect = GameObject.Instantiate(GrowthValueEffect) as GameObject;
        effect.name = "GrowthValueEffect";
        effect.transform.parent = WinningContent;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = new Vector2(150, 150);
        GrowthValueEffect = null;
        Resources.UnloadUnusedAssets();
        AudioManager2.Play("获得奖励");

        yield return new WaitForSeconds(2f);

        // Shrinks the content and then runs HideWinningTweenEnd. The window stays open afterwards.
        iTween.ScaleTo(WinningContent.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "HideWinningTweenEnd", "oncompletetarget", gameObject));

        Destroy(effect);
        yield return null;
    }

    /// <summary>
    /// 隐藏获奖信息
    /// </summary>
    private void HideWinningTweenEnd()
    {
        // Removes the icon from ShowWinning so the next win adds a fresh one.
        Destroy(WinningContent.FindChild("icon").gameObject);
        Winning.gameObject.SetActive(false);
    }

    public void Show()
    {
        AudioManager2.Play("界面弹出");
        // Grows from zero scale and clears any banner left from an earlier spin.
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        Winning.gameObject.SetActive(false);

        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }
}
