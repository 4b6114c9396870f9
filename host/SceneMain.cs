// The "Main" scene: the main menu with its settings, help, about and back-key panels, the music and the UI sounds.
using UnityEngine;

/// <summary>
/// Builds the main menu scene: audio with three UI sounds, an NGUI root with its UI camera, and a
/// MainPanel whose four buttons call its own handlers. The settings, help and about panels are
/// built here and stored on MainPanel so that its handlers can reach them. Help is public because
/// the level selection toolbar also builds a HelpPanel through it and uses that panel's Init as its
/// help button's click.
/// </summary>
public static class SceneMain
{
    public static void Build()
    {
        Parts.Audio("执行操作", "关闭返回", "界面弹出");
        Transform ui = Parts.Node(null, "NGUI").transform;
        ui.gameObject.AddComponent<UIRoot>();
        ui.gameObject.AddComponent<UIRootExtend>();
        Parts.Add<Camera>(ui, "Camera").gameObject.AddComponent<UICamera>();

        MainPanel main = Parts.Add<MainPanel>(ui, "MainPanel");
        Parts.Button(main.transform, "StartButton", new EventDelegate(main.OnStartButtonClick));
        Parts.Button(main.transform, "SettingButton", new EventDelegate(main.OnSettingButtonClick));
        Parts.Button(main.transform, "HelpButton", new EventDelegate(main.OnHelpButtonClick));
        Parts.Button(main.transform, "AboutButton", new EventDelegate(main.OnAboutButtonClick));
        main.setting = Setting(ui);
        main.Help = Help(ui);
        // The about panel is a bare inactive node holding one text sprite and a close button wired
        // to HideAbout.
        main.About = Parts.Node(ui, "AboutPanel", false);
        Parts.Sprite(main.About.transform, "Text", "about");
        Parts.Button(main.About.transform, "CloseButton", new EventDelegate(main.HideAbout));

        // The back-key panel is only a MessagePanel with a single fixed "Text" label.
        Parts.Label(Parts.Add<MessagePanel>(ui, "MessagePanel").transform, "Text", "Press back again to quit");
    }

    /// <summary>
    /// Only the close button gets a click, wired by target and method name ("Hide"). The two toggle
    /// buttons get null, so Parts.Button adds no delegate to them.
    /// </summary>
    static SettingPanel Setting(Transform ui)
    {
        SettingPanel setting = Parts.Add<SettingPanel>(ui, "SettingPanel");
        setting.sliderVolumeMusic = Slider(setting.transform, "SliderMusic");
        setting.sliderVolumeSFX = Slider(setting.transform, "SliderEffects");
        Parts.Button(setting.transform, "ButtonBackgroundMusic", null).gameObject.AddComponent<UIToggle>();
        Parts.Button(setting.transform, "ButtonVolumeEffects", null).gameObject.AddComponent<UIToggle>();
        Parts.Button(setting.transform, "CloseButton", new EventDelegate(setting, "Hide"));
        return setting;
    }

    /// <summary>
    /// The sprite takes the slider's own name, and the collider lets NGUI deliver presses and drags
    /// to the slider.
    /// </summary>
    static UISlider Slider(Transform parent, string name)
    {
        UISlider slider = Parts.Sprite(parent, name, name).gameObject.AddComponent<UISlider>();
        slider.gameObject.AddComponent<BoxCollider>();
        return slider;
    }

    // Four tabs; each page has a strip of sub-pages 350 apart ("Top") and a counter with arrows ("Bottom").
    public static HelpPanel Help(Transform ui)
    {
        HelpPanel help = Parts.Add<HelpPanel>(ui, "HelpPanel");
        help.Buttons = Parts.Node(help.transform, "Buttons");
        Transform pages = Parts.Node(help.transform, "Pages").transform;
        help.GamePage = Page(help, pages, "Game", 3);
        help.TurretPage = Page(help, pages, "Turret", 4);
        help.MonsterPage = Page(help, pages, "Monster", 4);
        help.SeedPage = Page(help, pages, "Seed", 2);
        // The "Swipe" collider carries HelpPanelMove, which is pointed back at this panel.
        Parts.Add<BoxCollider>(help.transform, "Swipe").gameObject.AddComponent<HelpPanelMove>().helpPanel = help;
        Parts.Button(help.transform, "CloseButton", new EventDelegate(help, "Hide"));
        return help;
    }

    /// <summary>
    /// Adds the tab's button with an inactive "Select" sprite, then the page itself, which starts
    /// active only for "Game" so that the first tab shows at start. Sub-page sprites lie along x at
    /// (i - 1) * 350: with count 4 they sit at 0, 350, 700 and 1050, and the labels read "1" and
    /// "/4". The arrow buttons get no click here.
    /// </summary>
    static GameObject Page(HelpPanel help, Transform pages, string tab, int count)
    {
        Parts.Node(Parts.Button(help.Buttons.transform, tab + "Button", new EventDelegate(help.TabButtonClick)).transform, "Select", false)
            .AddComponent<UISprite>().spriteName = "Select";
        GameObject page = Parts.Node(pages, tab + "Page", tab == "Game");
        Transform top = Parts.Node(page.transform, "Top").transform, bottom = Parts.Node(page.transform, "Bottom").transform;
        for (int i = 1; i <= count; i++) Parts.Sprite(top, "Page" + i, tab + "Page" + i).transform.localPosition = new Vector3((i - 1) * 350, 0, 0);
        Parts.Label(bottom, "CurrentPage", "1");
        Parts.Label(bottom, "TotalPage", "/" + count);
        Parts.Button(bottom, "LeftButton", null);
        Parts.Button(bottom, "RightButton", null);
        return page;
    }
}
