/*
 * Declares two horizontal directions; Left is zero, so it is the default.
 */
using UnityEngine;
using UnityEngine.UI;

public enum AreaDirection {
    Left,
    Right
}
