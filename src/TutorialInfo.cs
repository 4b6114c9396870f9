/*
 * Data for one tutorial step; TagId names its build platform.
 */
using UnityEngine;

public class TutorialInfo
{
    public int TutorialId;
    public string Operation;
    public int TagId;
    public int LevelId;
    public string TutoriailType;
    public int TurretId;
}
