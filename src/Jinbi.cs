using UnityEngine;
using System;

/// <summary>
/// Gold coins flying out when a material is sold.
/// </summary>
public class Jinbi : MonoBehaviour
{
    public void Play()
    {
        throw new NotImplementedException("Cooking");
    }
}
