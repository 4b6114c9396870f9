using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-wide state: the player's save, the database, the level being played and the scene
/// transition flags.
/// </summary>
public static class Global
{
    /// <summary>
    /// Version of the bundled td.db; a different stored db_version makes DBaccess copy it again.
    /// </summary>
    public const int DB_version = 1;

    /// <summary>
    /// Save version; a save without it is a new player and gets the starting resources.
    /// </summary>
    public const float PlayerVersion = 1f;

    public static Player Player;

    private static DBaccess db;
    public static DBaccess DB
    {
        get
        {
            // Created on first use, after Player, which the DBaccess constructor reads.
            if (db == null)
            {
                db = new DBaccess();
            }
            return db;
        }
    }

    public static int CurrentLevelId;
    /// <summary>
    /// Scene the loading scene loads next, and the scene being left.
    /// </summary>
    public static string loadLevelName;
    public static string currentLevelName;
    public static string loadLevelAudioClipName;

    public static bool IsDemo;
    public static bool BackMapFromTDsceneByWin;
    public static bool BackMapFromTDsceneByLose;
    public static bool IsNextButDown;
    public static bool PlayedOldLevel;
    public static int ContinuousFailedNumber;
    public static Vector3 LastCameraPos;

    public static float ScreenWidth;
    public static float ScreenHeight;
    public static float MapScreenCameraSize;

    /// <summary>
    /// Ids shown with a "new" badge until the backpack closes.
    /// </summary>
    public static List<int> NewFoodKeysList = new List<int>();
    public static List<int> NewMateriaKeysList = new List<int>();

    private static List<FoodInfo> foodInfoAll;
    private static List<MaterialInfo> materialInfoAll;
    private static List<Cuisine> cuisineAll;

    static Global()
    {
        Player = new Player();
        if (Player.GetVersion() != PlayerVersion)
        {
            Player.InitPlayerResource();
            Player.SetVersion(PlayerVersion);
        }
    }

    public static List<FoodInfo> GetFoodInfoAll()
    {
        if (foodInfoAll == null)
        {
            foodInfoAll = DB.GetFoodInfoAll();
        }
        return foodInfoAll;
    }

    public static List<MaterialInfo> GetMaterialInfoAll()
    {
        if (materialInfoAll == null)
        {
            materialInfoAll = DB.GetMaterialInfoAll();
        }
        return materialInfoAll;
    }

    public static List<Cuisine> GetFoodCuisineAll()
    {
        if (cuisineAll == null)
        {
            cuisineAll = DB.GetCuisineAll();
        }
        return cuisineAll;
    }

    /// <summary>
    /// count random numbers from min to max, both included. The last argument is 0 at every call
    /// and is not used.
    /// </summary>
    public static List<int> GenerateNumber(int min, int max, int count, int unused)
    {
        List<int> numbers = new List<int>();
        for (int i = 0; i < count; i++)
        {
            numbers.Add(Random.Range(min, max + 1));
        }
        return numbers;
    }

    public static TowerListPrefab GetAllTowerPrefab()
    {
        return LoadPrefab<TowerListPrefab>("Prefabs/TowerListPrefab");
    }

    public static CreepListPrefab GetAllCreepPrefab()
    {
        return LoadPrefab<CreepListPrefab>("Prefabs/CreepListPrefab");
    }

    public static AbilityListPrefab GetAllAbilityPrefab()
    {
        return LoadPrefab<AbilityListPrefab>("Prefabs/AbilityListPrefab");
    }

    private static T LoadPrefab<T>(string path) where T : Component
    {
        GameObject obj = Resources.Load(path, typeof(GameObject)) as GameObject;
        return obj == null ? null : obj.GetComponent<T>();
    }

    /// <summary>
    /// Fits the battle camera and UI to the screen, by the rules the map uses: the camera size
    /// is made for 640x1136 and grows with taller screens; the UI keeps 640 units of width on
    /// screens taller than 640x960.
    /// </summary>
    public static void ResolutionAdapted(Camera camera, UIRoot root)
    {
        float aspect = (float)Screen.height / Screen.width;
        camera.orthographicSize *= aspect / (1136f / 640f);
        root.manualHeight = aspect > 960f / 640f ? Mathf.RoundToInt(640f * aspect) : 960;
    }
}
