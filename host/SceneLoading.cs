// The "loading" scene: the picture shown between scenes and the Loading script, which opens Global.loadLevelName.
using UnityEngine;

public static class SceneLoading
{
    public static void Build()
    {
        Transform ui = Parts.Node(null, "NGUI").transform;
        Loading loading = ui.gameObject.AddComponent<Loading>();
        loading.MainUIAtlas = loading.SelectLevelUIAtlas = loading.GameUIAtlas = new UIAtlas[0];
        loading.LoadingSprite = Parts.Sprite(ui, "LoadingSprite", "loading").gameObject;
    }
}
