/*
 * Clears a level's cloud cover on the map by pushing each child cloud out to x = ±7, depending on
 * which side of the parent it sits. On Start it compares the player's last unlocked level with
 * TargetLevelID. Earlier levels jump clear at once, and the level just reached slides clear only
 * when returning to the map after a win. Later levels keep their clouds.
 */
using UnityEngine;

public class MapCloud : MonoBehaviour
{
    Transform[] children;
    Transform thisT;
    public int TargetLevelID;
    // Use this for initialization
    void Start()
    {
        thisT = transform;
        children = new Transform[thisT.childCount];
        for (int i = 0; i < thisT.childCount; i++)
        {
            children[i] = thisT.GetChild(i);
        }
        int lastUnlockedLevelID = Global.Player.GetPlayerLastLevel();

        if (lastUnlockedLevelID > TargetLevelID)
        {
            ClearCloudWithoutiTween();
        }
        else if (lastUnlockedLevelID == TargetLevelID)
        {
            if (Global.BackMapFromTDsceneByWin)
            {
                    ClearCloud();
            }
            else
            {
                ClearCloudWithoutiTween();
            }
        }
    }

    public void ClearCloud()
    {
        foreach (Transform child in children)
        {
            // A cloud at exactly x = 0 goes left. The tween waits 1s and runs for 6s regardless of
            // time scale.
            iTween.MoveTo(child.gameObject, iTween.Hash("islocal", true, "ignoretimescale",true,
                                                        "x", child.localPosition.x > 0 ? 7f : -7f, "time", 6f, "easetype", "easeInCubic","delay",1f ));
        }
    }

    public void ClearCloudWithoutiTween()
    {
        foreach (Transform child in children)
        {
            if (child.localPosition.x > 0)
            {
                child.localPosition = new Vector3(7, 0, 0);
            }
            else
            {
                child.localPosition = new Vector3(-7, 0, 0);
            }
        }
    }
}
