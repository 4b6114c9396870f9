/*
 * Tests whether a screen point lies over UI by casting a ray from a camera against colliders on a
 * single layer, defaulting to Camera.main and layer 31; any hit returns true.
 */
using UnityEngine;

public class UIUtility {

	public static bool IsCursorOnUI(Vector3 point)
    {
        return IsCursorOnUI(Camera.main, point, 31);
    }

    public static bool IsCursorOnUI(Camera cam, Vector3 point)
    {
        return IsCursorOnUI(cam, point, 31);
    }

    public static bool IsCursorOnUI(Camera cam, Vector3 point, int layer)
    {  
        RaycastHit hitInfo;
        Ray ray = cam.ScreenPointToRay(point);
        LayerMask mask = 1 << layer;
        if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, mask))
        {        	
            return true;
        }
        return false;
    }
}
