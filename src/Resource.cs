/*
 * A serializable resource record with a name, icon and value; CheckMatch accepts a non-null target
 * whose name and icon both equal these.
 */
using UnityEngine;

[System.Serializable]
public class Resource 
{
    [HideInInspector]
    public int ID;
    public string name = "Resource";
    public Texture icon;
    public string iconName = string.Empty ;
    public int value;

    public bool CheckMatch(Resource target)
    {
        if (target != null && name == target.name && icon == target.icon ) 
            return true;                

        return false;
    }
}
