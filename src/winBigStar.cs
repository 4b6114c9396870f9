/*
 * Runs the win-screen star animation in stages, each taking the star count as text. Every stage
 * reveals the first child and restarts its color tween, and each later stage first runs the
 * earlier one before adding an effect prefab under the lottery window's parent. The game-over
 * panel's buttons are enabled at the stage whose number matches the count. The last stage can also
 * open the lottery after a delay.
 */
using UnityEngine;
using System.Collections;

public class winBigStar : MonoBehaviour
{
    public LotteryWindow Lottery;
    public void OnScaleComplete(string straCount)
    {
        //1星通关动画
        Transform transChild = this.transform.GetChild(0);

        transChild.gameObject.SetActive(true);

        TweenColor tweenColor = transChild.GetComponent<TweenColor>();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();

        if (straCount == "1")
        {
            // Only a count of exactly "1" enables the buttons at this stage.
            Lottery.gameOverWin.EnableAllButton();
        }
    }
    public void OnScaleComplete2(string straCount)
    {
        OnScaleComplete(straCount);

        GameObject obj = Resources.Load("Prefabs/Animator/GameOverWin/effects") as GameObject;
        GameObject objClone = Instantiate(obj) as GameObject;
        objClone.name = "effects";
        objClone.transform.parent = this.Lottery.transform.parent;
        objClone.transform.localPosition = new Vector2(0f, 212.5669f);
        objClone.transform.localScale = new Vector2(100f, 100f);

        obj = null;
        Resources.UnloadUnusedAssets();

        if (straCount == "2")
        {
            Lottery.gameOverWin.EnableAllButton();
        }
    }
    public void OnScaleComplete3(string[] args)
    {
        // Expects at least two entries: the star count, then "true" when a lottery draw is
        // allowed.
        string StarCount = args[0];
        string CanDraw = args[1];
        OnScaleComplete2(StarCount);
        GameObject obj = Resources.Load("Prefabs/Animator/FoodCooking/GrowthValueEffect") as GameObject;
        GameObject objClone = Instantiate(obj) as GameObject;
        objClone.name = "GrowthValueEffect";
        objClone.transform.parent = this.Lottery.transform.parent;
        objClone.transform.localPosition = new Vector2(0f, 212.5669f);
        objClone.transform.localScale = new Vector2(100f, 100f);

        obj = null;
        Resources.UnloadUnusedAssets();
        if (CanDraw == "true")
        {
            StartCoroutine(ShowLottery());
        }
    }

    IEnumerator ShowLottery()
    {
        // Waits 1.5 seconds after the effects are spawned before showing a bottom message tip and
        // initializing the lottery window.
        yield return new WaitForSeconds(1.5f);
        
        MessageTip.Tip.Show("恭喜您获得了一次抽奖机会", MessageTip.Tip.DefaultTextColor, new Color32(87, 204, 243, 180), MessageTip.Location.Bottom, true);
        Lottery.Init();
    }
}
