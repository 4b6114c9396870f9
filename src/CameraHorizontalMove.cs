using UnityEngine;
using System;

/// <summary>
/// Horizontal drag of the world map camera, between minX and maxX. The map opens where the
/// player left it (Global.LastCameraPos, kept by LevelInfoPanel.StartClick).
/// </summary>
public class CameraHorizontalMove : MonoBehaviour
{
    public float minX;
    public float maxX;

    private bool canMove = true;
    private bool dragging;
    private Vector3 lastMouse;

    void Start()
    {
        // Still zero before the first level started from the map: the scene's place is kept.
        if (Global.LastCameraPos != Vector3.zero)
        {
            transform.position = Global.LastCameraPos;
        }
        // The size UIRootExtend fitted to the screen, else this camera's own; the map tutorial's
        // mask camera takes it.
        if (Global.MapScreenCameraSize > 0)
        {
            camera.orthographicSize = Global.MapScreenCameraSize;
        }
        else
        {
            Global.MapScreenCameraSize = camera.orthographicSize;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragging = canMove;
            lastMouse = Input.mousePosition;
        }
        if (!dragging)
        {
            return;
        }
        // The map follows the finger: Screen.height spans 2 * orthographicSize world units.
        Vector3 mouse = Input.mousePosition;
        float dx = (mouse.x - lastMouse.x) * 2 * camera.orthographicSize / Screen.height;
        lastMouse = mouse;
        Vector3 p = transform.position;
        transform.position = new Vector3(Math.Max(minX, Math.Min(maxX, p.x - dx)), p.y, p.z);
        if (Input.GetMouseButtonUp(0))
        {
            dragging = false;
        }
    }

    public void DisableMove()
    {
        canMove = false;
        dragging = false;
    }

    public void EnableMove()
    {
        canMove = true;
    }
}
