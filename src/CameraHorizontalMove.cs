using UnityEngine;
using System;

/// <summary>
/// Horizontal drag of the world map camera.
/// </summary>
public class CameraHorizontalMove : MonoBehaviour
{
    public void DisableMove()
    {
        throw new NotImplementedException("World");
    }

    public void EnableMove()
    {
        throw new NotImplementedException("World");
    }
}
