/*
 * Collects the child transforms as path points, placed from index 1 so slot 0 and the final two
 * slots stay null.
 */
using UnityEngine;

public class MapToNext : MonoBehaviour {
    [HideInInspector]
    public Transform[] PathPoints;
    private Transform thisT;
    void Awake()
    {
        thisT = transform;
        PathPoints = new Transform[thisT.childCount + 3];
        //取的路径点
        for(int i=0;i<thisT.childCount;i++)
        {
            PathPoints[i + 1] = thisT.GetChild(i);
        }
    }
}
