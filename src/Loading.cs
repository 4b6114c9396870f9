/*
 * Runs the "loading" scene. Start resets the time scale, mutes the background music, starts an
 * async load of Global.loadLevelName, then clears NGUI font and draw-call references and frees
 * unused assets. LoadAssets and UnloadAssets choose atlas groups by comparing the target scene,
 * Global.loadLevelName, with the scene just left, Global.currentLevelName.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

    /// <summary>
    /// 主界面图片资源
    /// </summary>
    public UIAtlas[] MainUIAtlas;

    /// <summary>
    /// 战前图片资源
    /// </summary>
    public UIAtlas[] SelectLevelUIAtlas;

    /// <summary>
    /// 游戏图片资源
    /// </summary>
    public UIAtlas[] GameUIAtlas;


    /// <summary>
    /// 加载界面的精灵对象
    /// </summary>
    public GameObject LoadingSprite;

	// Use this for initialization
	void Start () {

         // Time.timeScale persists across scene loads, so a paused or slowed previous scene would
         // otherwise carry over.
         Time.timeScale = 1;

        //游戏背景音乐减低音量
        CAudioManager.instance.BgAudioToMute();

        //异步加载场景
        StartCoroutine(loadScene());


        // This cleanup runs in the same frame, after the async load has been started.
        NGUIText.bitmapFont = null;
        NGUIText.dynamicFont = null;
        UIDrawCall.ReleaseAll();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 加载图片资源
    /// </summary>
    private void LoadAssets()
    {
        // Only game-level targets reload textures. Each GameUIAtlas material gets its texture from
        // Resources at "Atlas/Scene2/" plus the atlas name, the same path used for material and
        // texture.
        if (Global.loadLevelName != "LevelSelection" && Global.loadLevelName != "Main")
        {
            #region 游戏内图片资源加载
            string desPath = "Atlas/Scene2/";
            for (int i = 0; i < GameUIAtlas.Length; i++)
            {
                string sourcePath = GameUIAtlas[i].name;
                Material mat = Resources.Load(desPath + sourcePath, typeof(Material)) as Material;
                Texture tex = Resources.Load(desPath + sourcePath, typeof(Texture)) as Texture;

                mat.mainTexture = tex;

                mat = null;
                tex = null;
                Resources.UnloadUnusedAssets();
            }
            Resources.UnloadUnusedAssets();
            #endregion 
        }
    }

    /// <summary>
    /// 卸载图片资源
    /// </summary>
    private void UnloadAssets()
    {
        UIAtlas[] UnLoadMat = null;

        // If the target is Main, it drops the selection or game atlases. If the target is
        // LevelSelection, it drops the main or game atlases. Any other target drops the main or
        // selection atlases. In each case the choice depends on which scene was left.
        if (Global.loadLevelName == "Main")
        {
            if (Global.currentLevelName == "LevelSelection")
            {
                UnLoadMat = SelectLevelUIAtlas;
            }
            else
            {
                UnLoadMat = GameUIAtlas;
            }
        }
        else if (Global.loadLevelName == "LevelSelection")
        {
            if (Global.currentLevelName == "Main")
            {
                UnLoadMat = MainUIAtlas;
            }
            else
            {
                UnLoadMat = GameUIAtlas;
            }
        }
        else
        {
            if (Global.currentLevelName == "Main")
            {
                UnLoadMat = MainUIAtlas;
            }
            else
            {
                UnLoadMat = SelectLevelUIAtlas;
            }
        }


        if (UnLoadMat != null)
        {
            foreach (UIAtlas atlas in UnLoadMat)
            {
                // Unloads the texture, then clears the material's reference to it.
                Resources.UnloadAsset(atlas.spriteMaterial.mainTexture);
                atlas.spriteMaterial.mainTexture = null;
            }
        }
        NGUIText.bitmapFont = null;
        NGUIText.dynamicFont = null;
        UIDrawCall.ReleaseAll();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


    private IEnumerator loadScene()
    {
        // The async operation is not awaited. The coroutine yields once and ends while the scene
        // load continues.
        Application.LoadLevelAsync(Global.loadLevelName);

        yield return null;
    }
}
