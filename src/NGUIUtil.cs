/*
 * Wraps an NGUI resource widget. Init caches the root transform, the root's UISprite as icon and a
 * child UILabel named Label. CloneItem builds a copy that sits beside the original.
 */
using UnityEngine;

[System.Serializable]
public class NGUIItem
{
    public GameObject rootObj;                                      // ngui bundle object
    [HideInInspector]
    public Transform rootT;
};

[System.Serializable]
public class NGUIRscItem : NGUIItem
{
    [HideInInspector]
    public UISprite icon;                                           //resource icon
    [HideInInspector]
    public UILabel label;                                           //resource seedCount
    public NGUIRscItem() { }

    public NGUIRscItem(GameObject obj)
    {
        Utility.SetActive(obj, true);
        rootObj = obj;       
        Init();
    }

    /// <summary>
    /// rootObj must be set before this runs. label ends as the last matching child found, or stays
    /// null if no child is named Label.
    /// </summary>
    public void Init()
    {
        rootT = rootObj.transform;
        icon = rootObj.GetComponent<UISprite>();
        UILabel[] lb = rootObj.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < lb.Length; i++)
        {
            if (lb[i].gameObject.name == "Label")
            {
                label = lb[i];
            }
        }
    }

    /// <summary>
    /// The constructor activates the clone. It is placed under the same parent at the original's
    /// local position plus posOffset, with the same local scale.
    /// </summary>
    public NGUIRscItem CloneItem(string name, Vector3 posOffset)
    {
        GameObject clone = (GameObject)GameObject.Instantiate(rootObj);
        clone.name = name;
        NGUIRscItem nItem = new NGUIRscItem(clone);
        nItem.rootT.parent = rootT.parent;
        nItem.rootT.localPosition = rootT.localPosition + posOffset;
        nItem.rootT.localScale = rootT.localScale;
        return nItem;
    }
}
