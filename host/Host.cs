// The engine's part of a run: scene builders, the frame loop and the typed commands that stand in for the touch screen.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Host
{
    const float Frame = 1f / 30;

    // Opens the splash scene, then runs one command a line until quit, the end of input or Application.Quit;
    // echo prints each command (for piped input).
    public static void Run(TextReader commands, bool echo = false)
    {
        Start();
        string line;
        while (!Engine.quitRequested && (line = commands.ReadLine()) != null)
        {
            if (echo) Console.WriteLine("> " + line);
            if (line.Trim() == "quit") break;
            Command(line);
        }
    }

    // Registers the scene builders and opens the splash scene.
    public static void Start()
    {
        Engine.Scenes["jalvoliaLogo"] = SceneLogo.Build;
        Engine.Scenes["loading"] = SceneLoading.Build;
        Engine.Scenes["Main"] = SceneMain.Build;
        Engine.Scenes["LevelSelection"] = SceneLevelSelection.Build;
        Engine.Scenes["map1-1"] = SceneBattle.Build;
        Safely(() => Application.LoadLevel("jalvoliaLogo"));
        Frames(0.1f);
    }

    // One typed command, then a few frames so that the game reacts.
    public static void Command(string line)
    {
        Safely(() => Do(line.Trim()));
        Frames(0.1f);
    }

    // Frames of 1/30 s; a script's exception is printed and the frames go on, as Unity logs it.
    static void Frames(float seconds)
    {
        for (float t = 0; t < seconds - Frame / 2 && !Engine.quitRequested; t += Frame) Safely(() => Engine.Step(Frame));
    }

    static void Safely(Action action)
    {
        try { action(); }
        catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
    }

    static void Do(string line)
    {
        if (line.Length == 0) return;
        int space = line.IndexOf(' ');
        string word = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        if (word == "wait") { Frames(Number(rest)); return; }
        if (word == "key" && rest == "escape") { Input.PressKey(KeyCode.Escape); return; }
        if (word == "shake") { Shake(); return; }
        if (word == "background") { Engine.Pause(true); Engine.Pause(false); return; }
        if (word == "release") { GameObject up = held; held = null; if (up != null) InFrame(() => UICamera.Release(up)); return; }
        string[] drag = rest.Split(' ');
        if (word == "drag" && drag.Length >= 3) rest = string.Join(" ", drag, 0, drag.Length - 2);
        else if (word != "click" && word != "tap" && word != "show" && word != "press" && word != "hear") { Console.WriteLine("unknown command: " + line); return; }
        GameObject go = GameObject.Find(rest);
        if (go == null) Console.WriteLine("no active object " + rest);
        else if (word == "show") Show(go.transform);
        else if (word == "hear") Hear(go.transform);
        else if (word == "click") InFrame(() => UICamera.Click(go));
        else if (word == "press") InFrame(() => { if (UICamera.Press(go)) held = go; });
        else if (word == "tap") InFrame(() => Input.Tap(go));
        else InFrame(() => UICamera.Drag(go, new Vector2(Number(drag[drag.Length - 2]), Number(drag[drag.Length - 1]))));
    }

    // The UI object a finger holds down, until release.
    static GameObject held;

    // A jolt of the phone: the accelerometer reads 2 g more along y for one frame.
    static void Shake()
    {
        Vector3 rest = Input.acceleration;
        Input.SetAcceleration(rest + new Vector3(0, 2, 0));
        Safely(() => Engine.Step(Frame));
        Input.SetAcceleration(rest);
    }

    // Unity handles touches inside a frame, so what they start (a scene load, a Destroy) waits for its end.
    static void InFrame(Action touch) { new GameObject("Touch").AddComponent<Touch>().touch = touch; }

    sealed class Touch : MonoBehaviour
    {
        internal Action touch;

        void Update()
        {
            Destroy(gameObject);
            Safely(touch);
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // The renderer's part: texts of labels and names of sprites on active, enabled widgets and sprite renderers that are not scaled to nothing.
    static void Show(Transform t)
    {
        if (!t.gameObject.activeSelf || t.localScale.x == 0 || t.localScale.y == 0) return;
        foreach (UIWidget w in t.gameObject.GetComponents<UIWidget>())
        {
            string s = w is UILabel ? ((UILabel)w).text : w is UISprite ? ((UISprite)w).spriteName : null;
            if (w.enabled && !string.IsNullOrEmpty(s)) Console.WriteLine(s);
        }
        SpriteRenderer r = t.GetComponent<SpriteRenderer>();
        if (r != null && r.enabled && r.sprite != null) Console.WriteLine(r.sprite.name);
        foreach (Transform child in t) Show(child);
    }

    // The sound device's part: the clip and volume of each enabled, playing audio source on active objects.
    static void Hear(Transform t)
    {
        if (!t.gameObject.activeSelf) return;
        foreach (AudioSource a in t.gameObject.GetComponents<AudioSource>())
            if (a.enabled && a.isPlaying && a.clip != null) Console.WriteLine(a.clip.name + " " + a.volume.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (Transform child in t) Hear(child);
    }
}
