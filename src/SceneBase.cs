/*
 * Tutorial scene base: Start runs SceneInit, which picks the build platform tied to the current
 * tutorial and shows the mask camera; CheckClick then tests hits against that platform.
 */
using UnityEngine;
using System.Linq;

public class SceneBase : TutorialBase
{
    protected PlatformTD child;

    void Start()
    {
        SceneInit();
    }
    protected virtual void SceneInit()
    {
        // TagId 3 gives the name BuildPlatform3; if no platform matches, child stays null.
        string platFormTDName = "BuildPlatform" + (Tutorial.instance.GetCurrentTutorialInfo().TagId).ToString();
        child = Tutorial.instance.GetbuildPlatforms().GetComponentsInChildren<PlatformTD>().FirstOrDefault(T => T.name == platFormTDName);
        Tutorial.instance.ShowMaskCamera();
    }
    public bool CheckClick()
    {
        BuildableInfo hitBI = Tutorial.instance.getHitBuildableInfo();
        if (hitBI.position == child.transform.position)
        {
            return true;
        }
        return false;
    }
}
