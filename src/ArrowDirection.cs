/*
 * Declares four diagonal corners with explicit values 0 to 3, top pair first.
 */
using UnityEngine;

public enum ArrowDirection
{
    TopLeft = 0,
    TopRight = 1,
    BottomLeft = 2,
    BottomRight = 3,
}
