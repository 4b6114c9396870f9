using UnityEngine;
using System;

/// <summary>
/// Level button on the world map.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// The button last chosen.
    /// </summary>
    public static LevelSelect currentLevelSelect;

    /// <summary>
    /// Level id minus one.
    /// </summary>
    public int levelID;
    public bool IsUnLocked;

    public event Action onLevelSelectE;

    /// <summary>
    /// Lets the player's head walk on along the map after a popup closed.
    /// </summary>
    public static void HeadObjGoOn()
    {
        throw new NotImplementedException("World");
    }
}
