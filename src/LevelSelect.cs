using UnityEngine;
using System;

/// <summary>
/// Level button on the world map. A tap on an open level shows its LevelInfoPanel. The button of
/// the newest level places the player's head and starts the map's tutorial; after a win the head
/// walks there from the level before, along that level's MapToNext, and waits at a roadblock not yet done.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// The button last chosen; the newest level's until a tap.
    /// </summary>
    public static LevelSelect currentLevelSelect;

    /// <summary>
    /// The level id, as in levelbtn_N. A roadblock under the button asks for the dish of level
    /// levelID + 1, so it stands on the way to the next level.
    /// </summary>
    public int levelID;
    public bool IsUnLocked;

    public Transform headObj;
    public LevelInfoPanel levelInfoPanel;
    /// <summary>
    /// Shown on the newest level, and on levels not yet open.
    /// </summary>
    public GameObject currentIcon;
    public GameObject lockIcon;

    public event Action onLevelSelectE;

    // The level the head walks to, and the roadblock it waits at on the way.
    private static LevelSelect walkTo;
    private static Roadblock waitingAt;

    void Start()
    {
        int lastLevel = Global.Player.GetPlayerLastLevel();
        IsUnLocked = levelID <= lastLevel;
        lockIcon.SetActive(!IsUnLocked);
        currentIcon.SetActive(levelID == lastLevel);
        if (levelID != lastLevel)
        {
            OpenIfNext();
            return;
        }

        currentLevelSelect = this;
        walkTo = null;
        waitingAt = null;
        TutorialManage.instance.OnShowTutorial("all");
        LevelSelect from = Find(levelID - 1);
        if (Global.BackMapFromTDsceneByWin && from != null)
        {
            headObj.position = from.transform.position;
            from.WalkTo(this);
        }
        else
        {
            headObj.position = transform.position;
            OpenIfNext();
        }
    }

    void OnMouseUpAsButton()
    {
        // Taps through the UI, on locked levels or while the popup is open do nothing.
        if (UICamera.hoveredObject != null || !IsUnLocked || levelInfoPanel.IsPanelShow())
        {
            return;
        }
        Select();
    }

    private void Select()
    {
        currentLevelSelect = this;
        // Only the demo button plays in demo mode.
        Global.IsDemo = false;
        if (onLevelSelectE != null)
        {
            onLevelSelectE();
        }
        levelInfoPanel.levelid = levelID;
        levelInfoPanel.Init();
    }

    /// <summary>
    /// After Next on the win screen, the next level's popup opens on the map, once.
    /// </summary>
    private void OpenIfNext()
    {
        if (Global.IsNextButDown && IsUnLocked && levelID == Global.CurrentLevelId)
        {
            Global.IsNextButDown = false;
            Select();
        }
    }

    private static LevelSelect Find(int id)
    {
        foreach (LevelSelect level in FindObjectsOfType<LevelSelect>())
        {
            if (level.levelID == id)
            {
                return level;
            }
        }
        return null;
    }

    /// <summary>
    /// Fills the free slots of MapToNext: this level first, then the roadblock's head position
    /// (or next), then next.
    /// </summary>
    private void WalkTo(LevelSelect next)
    {
        Transform[] points = GetComponentInChildren<MapToNext>().PathPoints;
        Roadblock block = GetComponentInChildren<Roadblock>();
        int n = points.Length;
        points[0] = transform;
        points[n - 1] = next.transform;
        walkTo = next;
        waitingAt = block != null && !block.IsShowed() ? block : null;
        points[n - 2] = waitingAt != null ? waitingAt.headPos : next.transform;
        Transform[] way = new Transform[n - 2];
        Array.Copy(points, 1, way, 0, n - 2);
        Move(way);
    }

    private static void Move(Transform[] way)
    {
        iTween.MoveTo(walkTo.headObj.gameObject, iTween.Hash("path", way, "time", way.Length * 1f, "easetype", iTween.EaseType.linear,
                                                             "oncomplete", "OnHeadStopped", "oncompletetarget", walkTo.gameObject));
    }

    /// <summary>
    /// At a reward node the reward opens; at a dish roadblock the head goes on if the dish is in
    /// the backpack, else it waits (the yellow icon) until the dish is cooked.
    /// </summary>
    void OnHeadStopped()
    {
        if (waitingAt == null)
        {
            walkTo = null;
            Global.BackMapFromTDsceneByWin = false;
            OpenIfNext();
        }
        else if (waitingAt.rdw != null)
        {
            waitingAt.Show();
        }
        else if (waitingAt.IsCookFood())
        {
            waitingAt.SetLevelRoadblockComplete();
            HeadObjGoOn();
        }
        else if (waitingAt.rdIcon != null)
        {
            waitingAt.rdIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Lets the player's head walk on along the map after a popup closed; nothing when it does
    /// not wait at a roadblock.
    /// </summary>
    public static void HeadObjGoOn()
    {
        if (walkTo == null || waitingAt == null)
        {
            return;
        }
        if (waitingAt.rdIcon != null)
        {
            waitingAt.rdIcon.SetActive(false);
        }
        waitingAt = null;
        Move(new Transform[] { walkTo.transform });
    }
}
