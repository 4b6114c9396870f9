/*
 * Runs the in-game prize wheel whose close button hands control back to gameOverWin. Init
 * activates the window and fills the slot table from the Gameing-type lottery entries. Lottery
 * picks a slot, grants that prize at once, starts the lights and clears isStop. Update then spins
 * Turntable clockwise until its angle lands within 2° of the prize's LotteryItemsAngle entry, then
 * shows the win. PlayWinningAnimation closes the window itself, which re-enables gameOverWin's
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class LotteryWindow : MonoBehaviour {

    public Transform Winning;
    public Transform WinningContent;
    public Transform Turntable;

    public GameObject RedLight;
    public GameObject YellowLight;

    public UIButton CloseButton;

    public UINGUIGameOverWin gameOverWin;

    /// <summary>
    /// While this is true, Update leaves the wheel alone.
    /// </summary>
    private bool isStop = true;
    private float speed = 1000f;
    private float startSpeed;
    /// <summary>
    /// Slot table of 100 entries, each holding a LotteryInfoID. A prize fills as many slots as its
    /// probability.
    /// </summary>
    private int[] LotteryLists = new int[100];
    private List<LotteryInfo> lotteryItems;
    /// <summary>
    /// Indexed by LotteryInfoID - 1, so the IDs here count from 1. For example, ID 3 uses
    /// LotteryItemsAngle[2].
    /// </summary>
    public int[] LotteryItemsAngle;
    private LotteryInfo Prize;

    void Start()
    {
        // The window starts hidden. Init shows it.
        this.gameObject.SetActive(false);
    }

    public void Init()
    {
        this.gameObject.SetActive(true);
        lotteryItems = Global.DB.GetLotteryInfoByType((int)LotteryType.Gameing);
        // The table is rewritten from slot 0 on each Init. Slots past the probability total keep
        // whatever they held before, and are never drawn.
        int index = 0;
        foreach (LotteryInfo lottery in lotteryItems)
        {
            for (int j = 0; j < lottery.LotteryProbability; j++)
            {
                // For example, probabilities 30 and 70 fill slots 0–29 and 30–99. A total above
                // 100 would index past the array and throw.
                LotteryLists[index] = lottery.LotteryInfoID;
                index++;
            }
        }
    }

    public void CloseButtonClick()
    {
        isStop = true;
        this.gameObject.SetActive(false);   
        gameOverWin.EnableAllButton();
    }

    void Update()
    {
        if (!isStop)
        {
            // In the first phase the wheel turns at startSpeed degrees per second, which rises by
            // 20 each frame; from 0 it passes 1000 after 51 frames. In the second phase speed
            // falls by 20 per frame from 1000 to 40. The wheel then creeps at 40°/s until it is
            // aligned.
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
                // The z angle is 0–360 truncated to an int. For example, a target of 90 accepts
                // 88–92. At 40°/s and 60 fps a frame moves about 0.7°, so the window can't be
                // skipped.
                int angle = (int)Turntable.localRotation.eulerAngles.z;
                if (angle >= LotteryItemsAngle[Prize.LotteryInfoID - 1] - 2 &&
                    angle <= LotteryItemsAngle[Prize.LotteryInfoID - 1] + 2)
                {
                    isStop = true;
                    StopLightAnimation();
                    ShowWinning();
                    MessageTip.Tip.Show("恭喜您获得了" + Prize.LotteryDescription, 
                        MessageTip.Tip.DefaultTextColor, 
                        new Color32(87, 204, 243, 180),
                        MessageTip.Location.Bottom,true,false,false);
                    CloseButton.isEnabled = true;
                }
                else
                {
                    Turntable.Rotate(new Vector3(0, 0, -1), Time.deltaTime * speed);
                }
            }
        }
    }

    public void Lottery(){
        // UIButton.current is the button that sent this click. Its iTween component is switched
        // off so the button stops animating.
        UIButton.current.isEnabled = false;
        iTween iT = UIButton.current.gameObject.GetComponent<iTween>();
        iT.enabled = false;
        CloseButton.isEnabled = false;
        
            // No diamonds are charged here. One drawn number picks one of the filled slots.
            List<int> rands = Global.GenerateNumber(0, lotteryItems.Sum(l => l.LotteryProbability) - 1, 1, 0);
            int index = rands[0];
            // Maps the drawn slot to a prize ID. The prize is granted before the wheel spins.
            int LotteryItemID = LotteryLists[index];
            foreach (LotteryInfo lottery in lotteryItems)
            {
                if (LotteryItemID == lottery.LotteryInfoID)
                {
                    Prize = lottery;
                    ReceivePrizes();
                    PlayLightAnimation();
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
            // Matches the entry's type string. Any other value grants nothing. For "Ability",
            // TargerId picks the skill.
            switch (Prize.LotteryType)
            {
                case "Diamond":
                    Global.Player.SetDiamond(Prize.Quantity);
                    break;
                case "Gold":
                    Global.Player.SetPlayerGold(Prize.Quantity);
                    break;
                case "Ability":
                    Global.Player.SetPlayerData(PlayerDataType.Skill, Prize.TargerId, Prize.Quantity,true);
                    break;
            }
        }
    }

    /// <summary>
    /// 显示获奖信息
    /// </summary>
    private void ShowWinning()
    { 
        // The prize's wheel child is named "Item" plus the ID, for example "Item3". Its sprite is
        // copied as an icon into WinningContent.
        Transform Item = Turntable.FindChild("Item" + Prize.LotteryInfoID);
        UISprite img = Item.GetComponent<UISprite>();
        UISprite icon = NGUITools.AddSprite(WinningContent.gameObject, img.atlas, img.spriteName);
        icon.transform.localPosition = new Vector3(0, 25, 0);
        icon.depth = 20;
        icon.name = "icon";

        WinningContent.FindChild("Count").GetComponent<UILabel>().text = "X" + Prize.Quantity;

        // Starts at zero scale so the coroutine's tween can grow it.
        WinningContent.localScale = Vector3.zero;
        WinningContent.gameObject.SetActive(true);
        Winning.gameObject.SetActive(true);

        StartCoroutine(PlayWinningAnimation());
    }

    //播放获奖者动画
    private IEnumerator PlayWinningAnimation()
    {
        iTween.ScaleTo(WinningContent.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        // The effect is spawned after the 0.3 s scale-in plus a short pause.
        yield return new WaitForSeconds(0.6f);

        GameObject GrowthValueEffect = Resources.Load("Prefabs/Animator/FoodCooking/GrowthValueEffect") as GameObject;
        GameObject effect = GameObject.Instantiate(GrowthValueEffect) as GameObject;
        effect.name = "GrowthValueEffect";
        effect.transform.parent = WinningContent;
        effect.transform.localPosition = Vector3.zero;
        // The Vector2 converts to a Vector3 with z 0.
        effect.transform.localScale = new Vector2(150, 150);
        GrowthValueEffect = null;
        Resources.UnloadUnusedAssets();
        AudioManager2.Play("获得奖励");

        yield return new WaitForSeconds(2f);

        // Shrinks the content, then HideWinningTweenEnd runs on this object. The effect is
        // destroyed right away instead of waiting for the tween.
        iTween.ScaleTo(WinningContent.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "HideWinningTweenEnd", "oncompletetarget", this.gameObject));

        Destroy(effect);

        yield return new WaitForSeconds(1.5f);

        // The window closes by itself 1.5 s after the shrink starts.
        CloseButtonClick();

        yield return null;
    }

    /// <summary>
    /// 隐藏获奖信息
    /// </summary>
    private void HideWinningTweenEnd()
    {
        // Hides the banner container only.
        Winning.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开始灯光动画
    /// </summary>
    private void PlayLightAnimation()
    {
        // Each child of both light groups needs a UISpriteAnimation, which is switched on here and
        // off in StopLightAnimation.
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

}
