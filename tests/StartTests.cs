/*
 * Plays the game's start-up through Play's host and checks the printed transcript, the loaded
 * scene's name and state held in statics such as Global.Player, BackgroundAudio.instance and
 * Engine.quitRequested. Each test first makes a new persistent save folder, then calls Run, which
 * resets the engine and feeds it typed commands. Later steps in the same session go through Type
 * or direct calls, which this file never pairs with Engine.Reset. Because only the engine is reset
 * and the folder is kept, a second Run in one test reads back what the first one saved.
 * RunOnAndroid wraps Run in a platform environment variable so the back key applies.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// The start: the splash, the main menu with its settings, help, about and back key, the loading scene and the
// message boxes, played through the host as a player types them.
public class StartTests
{
    // The program from a clean engine (in the current save folder) over the commands, without the Start click of Play.Run; returns what it printed.
    static string Run(params string[] commands)
    {
        // The reset comes before the host runs, so scenes and objects left by an earlier Run, in
        // this test or another, are gone; the save folder is not touched here.
        Engine.Reset();
        // The commands are joined with newlines, so the host reads one per line; Run() with no
        // commands still brings the program up, which several tests use to reach the main menu.
        return Printed(() => Host.Run(new StringReader(string.Join("\n", commands))));
    }

    // The same on a phone, where the back key counts.
    static string RunOnAndroid(params string[] commands)
    {
        // The variable is cleared in finally, so an exception inside Run can't leave later tests
        // running as if on Android.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        try { return Run(commands); }
        finally { Environment.SetEnvironmentVariable("UNITY_PLATFORM", null); }
    }

    [Fact]
    public void TheProgramOpensOnTheSplashWhichGoesToTheMainMenu()
    {
        // A new save folder per test keeps player data written by other tests from being read
        // here.
        Sandbox.NewPersistentFolder();
        string output = Run("show NGUI/MainPanel");

        // Order matters: the splash scene must come before Main, and the four buttons are what the
        // show command printed for the main panel.
        InOrder(output, "scene: jalvoliaLogo", "scene: Main", "StartButton", "SettingButton", "HelpButton", "AboutButton");
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void TheLoadingSceneOpensTheSceneNamedInGlobal()
    {
        Sandbox.NewPersistentFolder();
        Run();
        // This is set after Run, because the loading scene loaded next reads its target from
        // Global.loadLevelName.
        Global.loadLevelName = "Main";

        // Only this block's output is captured, so "scene: loading" must come from this LoadLevel
        // call and "scene: Main" from the loading scene within 0.2 s of frames.
        string output = Printed(() => { Application.LoadLevel("loading"); Engine.RunFrames(0.2f); });

        InOrder(output, "scene: loading", "scene: Main");
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void TheMenuMusicFadesUpToTheSavedVolumeAndSavedMutesAreKept()
    {
        Sandbox.NewPersistentFolder();
        // The volume is saved before the engine starts; 3.5 s lets the fade-up reach it, and the
        // hear line prints it with two decimals, 0.5 giving "0.50".
        Global.Player.SetVolumeMusic(0.5f);
        Run("wait 3.5");
        Assert.Equal("主背景WS 0.50\n", Type("hear BackgroundAudio"));

        // Both mutes are saved between two runs, so the second Run must read them back at
        // start-up: the music source ends disabled and silent, and SoundList plays nothing even
        // after a button click.
        Global.Player.SetVolumeMusicMute(true);
        Global.Player.SetVolumeEffectsMute(true);
        Run("click NGUI/MainPanel/AboutButton");

        Assert.False(BackgroundAudio.instance.audio.enabled);
        Assert.False(BackgroundAudio.instance.audio.isPlaying);
        Assert.False(GameObject.Find("SoundList").audio.isPlaying);
    }

    [Fact]
    public void TheStandalonePlayerOpensInAPortraitWindow()
    {
        Sandbox.NewPersistentFolder();
        Run();

        // Without commands the window size and the UI camera's orthographic size are set by
        // start-up alone, and the width is less than the height.
        Assert.Equal(344, Screen.width);
        Assert.Equal(610, Screen.height);
        Assert.Equal(1.87f, UICamera.mainCamera.orthographicSize);
    }

    /// <summary>
    /// Last levels 1 and 2 both lead to map1-1, level 3 to LevelSelection; CurrentLevelId is
    /// checked only in the two battle cases, where it equals the saved last level.
    /// </summary>
    [Theory]
    [InlineData(1, "map1-1")]
    [InlineData(2, "map1-1")]
    [InlineData(3, "LevelSelection")]
    public void StartPlayGoesThroughLoadingToTheFirstBattleOrTheMap(int lastLevel, string scene)
    {
        Sandbox.NewPersistentFolder();
        Global.Player.SetPlayerLastLevel(lastLevel);

        string output = Run("click NGUI/MainPanel/StartButton");

        InOrder(output, "scene: Main", "scene: loading", "scene: " + scene);
        Assert.Equal(scene, Application.loadedLevelName);
        if (lastLevel < 3) Assert.Equal(lastLevel, Global.CurrentLevelId);
    }

    [Fact]
    public void SettingsChangeTheVolumesAndAreShownAgainOnTheNextStart()
    {
        Sandbox.NewPersistentFolder();
        // The three-second wait lets the menu settle before Settings opens; Type then continues
        // the same session.
        Run("wait 3", "click NGUI/MainPanel/SettingButton");
        // Dragging the music slider by -60 ends it at 0.4 and the effects slider by -30 at 0.7;
        // the music button toggles music off before the panel is closed.
        Type("drag NGUI/SettingPanel/SliderMusic -60 0", "drag NGUI/SettingPanel/SliderEffects -30 0", "click NGUI/SettingPanel/ButtonBackgroundMusic", "click NGUI/SettingPanel/CloseButton");

        Assert.Equal(0.4f, BackgroundAudio.instance.audio.volume, 3);
        Assert.False(BackgroundAudio.instance.audio.enabled);
        // Unity's GameObject.Find skips inactive objects, so null means the closed panel is
        // inactive or destroyed.
        Assert.Null(GameObject.Find("NGUI/SettingPanel"));

        // The second Run resets the engine but keeps the save folder, so the new panel shows the
        // saved 0.4, 0.7 and music toggle state.
        Run("click NGUI/MainPanel/SettingButton");
        SettingPanel setting = GameObject.Find("NGUI/SettingPanel").GetComponent<SettingPanel>();
        Assert.Equal(0.4f, setting.sliderVolumeMusic.value, 3);
        Assert.Equal(0.7f, setting.sliderVolumeSFX.value, 3);
        Assert.False(setting.transform.Find("ButtonBackgroundMusic").GetComponent<UIToggle>().startsActive);
        Assert.True(setting.transform.Find("ButtonVolumeEffects").GetComponent<UIToggle>().startsActive);
    }

    [Fact]
    public void HelpTabsArrowsAndSwipesTurnThePages()
    {
        Sandbox.NewPersistentFolder();
        // Opening Help shows GamePage as page 1 of 3; the right arrow goes to 2, swiping left by
        // 40 goes to 3 and swiping right goes back to 2; the turret tab then lists TurretPage1 to
        // TurretPage4 and resets to page 1 of 4.
        string output = Run("click NGUI/MainPanel/HelpButton", "wait 0.5", "show NGUI/HelpPanel/Pages/GamePage/Bottom",
            "click NGUI/HelpPanel/Pages/GamePage/Bottom/RightButton", "show NGUI/HelpPanel/Pages/GamePage/Bottom/CurrentPage",
            "drag NGUI/HelpPanel/Swipe -40 0", "show NGUI/HelpPanel/Pages/GamePage/Bottom/CurrentPage",
            "drag NGUI/HelpPanel/Swipe 40 0", "show NGUI/HelpPanel/Pages/GamePage/Bottom/CurrentPage",
            "click NGUI/HelpPanel/Buttons/TurretButton", "wait 1.5", "show NGUI/HelpPanel/Pages");

        InOrder(output, "1", "/3", "2", "3", "2", "TurretPage1", "TurretPage4", "1", "/4");
        // Searching only after the last "TurretPage1" checks that the game pages are no longer
        // listed once the turret tab is shown.
        Assert.DoesNotContain("GamePage1", output.Substring(output.LastIndexOf("TurretPage1")));
    }

    [Fact]
    public void AboutOpensAndHides()
    {
        Sandbox.NewPersistentFolder();
        string output = Run("click NGUI/MainPanel/AboutButton", "wait 0.5", "show NGUI/AboutPanel",
            "click NGUI/AboutPanel/CloseButton", "show NGUI/AboutPanel");

        // After CloseButton the host reports no active object, so closing deactivates the panel
        // rather than leaving it visible.
        InOrder(output, "about", "CloseButton", "no active object NGUI/AboutPanel");
    }

    [Fact]
    public void TheBackKeyShowsTheMessageAndTheSecondPressWithinTwoSecondsQuits()
    {
        Sandbox.NewPersistentFolder();
        // The first escape only shows the message; the second, typed at once and so within two
        // seconds, quits.
        string output = RunOnAndroid("key escape", "show NGUI/MessagePanel", "key escape", "show NGUI/MainPanel");

        InOrder(output, "Press back again to quit", "quit");
        Assert.True(Engine.quitRequested);
        // After quitting, showing the main panel prints no buttons.
        Assert.DoesNotContain("StartButton", output);
    }

    [Fact]
    public void MessageBoxesAnswerWithTheButtonPressed()
    {
        Sandbox.NewPersistentFolder();
        Run();
        // A scene named "popups" is registered as the main scene plus Popups under NGUI, so the
        // message windows exist without going through any menu.
        Engine.Scenes["popups"] = () =>
        {
            SceneMain.Build();
            Transform ui = GameObject.Find("NGUI").transform;
            Popups.Build(ui);
        };
        Printed(() => Application.LoadLevel("popups"));
        int answer = -1;

        // Each callback receives the pressed button's answer; with GoldInadequate, Button2 answers
        // 2.
        MessageWindow.MessageBox.Show("Sell?", MessageButtonType.GoldInadequate, r => answer = r);
        string output = Type("wait 0.5", "show NGUI/MessageWindow", "click NGUI/MessageWindow/Button2", "wait 0.5");
        InOrder(output, "Sell?", "CS-07", "出售食材", "兑换金币");
        Assert.Equal(2, answer);
        // The answer is not the button's number: with OkCancel, Button3 answers 0 and the window
        // then hides.
        MessageWindow.MessageBox.Show("Sure?", MessageButtonType.OkCancel, r => answer = r);
        output = Type("wait 0.5", "show NGUI/MessageWindow", "click NGUI/MessageWindow/Button3", "wait 0.5", "show NGUI/MessageWindow");
        InOrder(output, "Sure?", "确定", "取消", "no active object NGUI/MessageWindow");
        Assert.Equal(0, answer);
        MessageWindow.MessageBox.Show("Done", MessageButtonType.Ok, r => answer = r);
        Type("wait 0.5", "click NGUI/MessageWindow/Button1", "wait 0.5");
        Assert.Equal(1, answer);

        // The tip hides itself within 3.5 s without any click.
        MessageTip.Tip.Show("Hello", MessageTip.Tip.DefaultTextColor, MessageTip.Tip.DefaultBgColor);
        InOrder(Type("wait 0.5", "show NGUI/MessageTip", "wait 3", "show NGUI/MessageTip"), "Hello", "no active object NGUI/MessageTip");
    }

    [Fact]
    public void APanelPopsInOnShowAndFadesAwayOnTheNextShow()
    {
        Sandbox.NewPersistentFolder();
        Run();
        // A bare object with only a UIPanel and TestScript isolates the show animation from any
        // menu.
        GameObject go = new GameObject("Panel");
        UIPanel panel = go.AddComponent<UIPanel>();
        TestScript script = go.AddComponent<TestScript>();

        script.Show();
        Type("wait 0.2");
        // At 0.2 s the first Show is mid pop-in, so the scale lies strictly between 0.1 and 0.9.
        Assert.InRange(go.transform.localScale.x, 0.1f, 0.9f);
        Type("wait 1");
        script.Show();
        Type("wait 0.1");
        Assert.InRange(panel.alpha, 0.1f, 0.9f);
        Type("wait 1");
        // The second Show fades the alpha and then parks the panel at y = 1400.
        Assert.Equal(new Vector3(0, 1400, 0), go.transform.localPosition);

        // A third Show brings it back to the origin at full scale and alpha 1.
        script.Show();
        Type("wait 1");
        Assert.Equal(Vector3.zero, go.transform.localPosition);
        Assert.Equal(Vector3.one, go.transform.localScale);
        Assert.Equal(1f, panel.alpha);
    }

    [Fact]
    public void TheSecondBackPressAfterTwoSecondsDoesNotQuit()
    {
        Sandbox.NewPersistentFolder();
        // The 2.2 s wait passes the two-second window, so the second press shows the message again
        // instead of quitting.
        string output = RunOnAndroid("key escape", "wait 2.2", "key escape", "show NGUI/MessagePanel");

        Assert.False(Engine.quitRequested);
        InOrder(output, "Press back again to quit");
    }

    [Fact]
    public void SettingsStillWorkAfterComingBackToTheMainMenu()
    {
        Sandbox.NewPersistentFolder();
        // The saved 0.4 must reach the music again after a trip through the loading scene back to
        // Main.
        Global.Player.SetVolumeMusic(0.4f);
        Run();
        Global.loadLevelName = "Main";
        Application.LoadLevel("loading");
        Type("wait 2.5");
        // Both commands go in one Type; the output holds only the hear line, so the click printed
        // nothing.
        Assert.Equal("主背景WS 0.40\n", Type("hear BackgroundAudio", "click NGUI/MainPanel/SettingButton"));

        // Setting the slider's value directly must both save the volume and change the playing
        // source's volume.
        GameObject.Find("NGUI/SettingPanel").GetComponent<SettingPanel>().sliderVolumeMusic.value = 0.25f;

        Assert.Equal(0.25f, Global.Player.GetVolumeMusic(), 3);
        Assert.Equal(0.25f, BackgroundAudio.instance.audio.volume, 3);
        Assert.True(BackgroundAudio.instance.audio.isPlaying);
    }

    [Fact]
    public void HelpArrowsStopAtTheFirstAndLastPage()
    {
        Sandbox.NewPersistentFolder();
        // The seed tab's page controls sit under this path prefix.
        string bottom = "NGUI/HelpPanel/Pages/SeedPage/Bottom/";
        // Left on page 1 stays at 1; two rights end at 2, the seed tab's last page.
        string output = Run("click NGUI/MainPanel/HelpButton", "wait 0.5", "click NGUI/HelpPanel/Buttons/SeedButton", "wait 1.5",
            "click " + bottom + "LeftButton", "show " + bottom + "CurrentPage",
            "click " + bottom + "RightButton", "click " + bottom + "RightButton", "wait 1", "show " + bottom + "CurrentPage");

        InOrder(output, "1", "2");
        // The last argument is the precision in decimal places, so x must round to -350.0 once the
        // wait has let the page slide.
        Assert.Equal(-350f, GameObject.Find("NGUI/HelpPanel/Pages/SeedPage/Top").transform.localPosition.x, 1);
    }
}
