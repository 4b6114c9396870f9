/*
 * Handles the title screen. The start button sends a player whose last level is 1 or 2 straight
 * into that level through the loading scene, setting Global as LevelInfoPanel.StartClick does; any
 * other last level goes to LevelSelection. On Android, two Escape presses within 2 s quit the app.
 * The About panel scales in with an overshoot tween added at runtime.
 */
using UnityEngine;
using System.Collections;

public class MainPanel : MonoBehaviour {

    public HelpPanel Help;
    public SettingPanel setting;
    public GameObject About;
    /// <summary>
    /// Holds 0 or 1: whether a first Escape press is still within its 2 s window.
    /// </summary>
    private int escapeTimes = 0;

	void Start () {
	
	}
	
	void Update () {

        // Each press shows MessagePanel and starts its own 2 s reset. The second press quits,
        // provided it comes before the first press's reset zeroes the count.
        if (Input.GetKeyDown(KeyCode.Escape)&& Application.platform == RuntimePlatform.Android)
        {
            MessagePanel.messagePanel.Show();
            if(escapeTimes > 0)
            {
                escapeTimes = 0;
                Application.Quit();
            }else
            {
                StartCoroutine(resetTimes());
                escapeTimes++;
            }
            
        }

	}

    private IEnumerator resetTimes()
    {
        yield return new WaitForSeconds(2.0f);
        escapeTimes = 0;
        MessagePanel.messagePanel.Hide();
    }

    public void OnStartButtonClick()
    {

        int LastLevel = Global.Player.GetPlayerLastLevel();
        // Only last levels 1 and 2 skip the level selection scene.
        switch(LastLevel)
        {
            case 1:
            case 2:
                Global.BackMapFromTDsceneByWin = false;
                Global.BackMapFromTDsceneByLose = false;
                Global.IsNextButDown = false;
                Global.PlayedOldLevel = !(LastLevel == Global.Player.GetPlayerLastLevel());


                Global.CurrentLevelId = LastLevel;
                LevelInfo MapInfoData = Global.DB.GetLevelInfoByID(LastLevel);
                Global.loadLevelName = "map1-1";
                Global.currentLevelName = Application.loadedLevelName;
                Global.loadLevelAudioClipName = MapInfoData.audioClipName;
                Application.LoadLevel("loading");
                break;
            default:
                Hide();
                break;
        }
        AudioManager2.Play("执行操作");
    }

    public void OnSettingButtonClick()
    {
        setting.Init();
        AudioManager2.Play("执行操作");
    } 

    public void OnHelpButtonClick()
    {
        Help.Init();
        AudioManager2.Play("执行操作");
    }

    public void OnAboutButtonClick()
    {
        ShowAbout();
        AudioManager2.Play("执行操作");
    }

    //隐藏界面
    private void Hide()
    {


        // Loads LevelSelection through the loading scene. currentLevelName tells Loading which
        // scene was left.
        Global.loadLevelName = "LevelSelection";
        Global.currentLevelName = Application.loadedLevelName;
        Application.LoadLevel("loading");
    }

    #region 关于面板动画
    /// <summary>
    /// 显示面板
    /// </summary>
    private void ShowAbout()
    {
        About.transform.localPosition = Vector3.zero;
        About.SetActive(true);

        // A fresh TweenScale is added on each open. ShowTweenEnd destroys it when it finishes, so
        // repeated opens don't stack tweens.
        TweenScale tp = (TweenScale)About.AddComponent(typeof(TweenScale));
        tp.from = new Vector3(0.01f, 0.01f, 0.01f);
        tp.to = new Vector3(1.0f, 1.0f, 1.0f);
        tp.duration = 0.3f;
        //回弹效果
        tp.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1),
            new Keyframe(0.85f, 1.15f),
            new Keyframe(1, 1));
        //代理动画完成
        EventDelegate.Add(tp.onFinished, ShowTweenEnd);
    }

    public void HideAbout()
    {
       
        AudioManager2.Play("关闭返回");

        About.SetActive(false);
    }

    //动画完成后调用
    private void ShowTweenEnd()
    {
        TweenScale tp = About.GetComponent<TweenScale>();
        Destroy(tp);
    }
    #endregion
}
