// Helpers for the scene builders: objects, widgets, buttons and placeholder clips, set as a scene file would hold them.
using System.Collections.Generic;
using UnityEngine;

public static class Parts
{
    // A new object under parent (a root when parent is null), active unless said otherwise.
    public static GameObject Node(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    // A prefab registered at path, named as the path ends: never active in the scene, copied by Instantiate.
    public static GameObject Prefab(string path)
    {
        GameObject go = Node(null, path.Substring(path.LastIndexOf('/') + 1), false);
        Resources.Register(path, go);
        go.SetActive(true);
        return go;
    }

    public static T Add<T>(Transform parent, string name) where T : Component
    {
        return Node(parent, name).AddComponent<T>();
    }

    public static UILabel Label(Transform parent, string name, string text)
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(Transform parent, string name, string spriteName)
    {
        UISprite sprite = Add<UISprite>(parent, name);
        sprite.spriteName = spriteName;
        return sprite;
    }

    // A sprite with a collider and a UIButton calling click (when given), as NGUI's button prefab.
    public static UIButton Button(Transform parent, string name, EventDelegate click)
    {
        UIButton button = Sprite(parent, name, name).gameObject.AddComponent<UIButton>();
        button.gameObject.AddComponent<BoxCollider>();
        if (click != null) button.onClick.Add(click);
        return button;
    }

    // Placeholder clips: only the names, which the game looks clips up by.
    public static List<AudioClip> Clips(params string[] names)
    {
        return new List<string>(names).ConvertAll(n => new AudioClip { name = n });
    }

    // The music manager and its clips, the background music source, and the scene's UI sounds.
    public static void Audio(params string[] sounds)
    {
        CAudioManager manager = Add<CAudioManager>(null, "CAudioManager");
        manager.tdSceneAudioClips = Clips("主背景WS", "battle1", "battle2");
        Add<BackgroundAudio>(null, "BackgroundAudio").gameObject.AddComponent<AudioSource>().clip = manager.tdSceneAudioClips[0];
        SoundList list = Add<SoundList>(null, "SoundList");
        list.gameObject.AddComponent<AudioSource>();
        list.AudioClips = Clips(sounds);
    }
}
