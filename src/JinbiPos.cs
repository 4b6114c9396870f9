using UnityEngine;

/// <summary>
/// Marks where the coins of Jinbi start.
/// </summary>
public class JinbiPos : MonoBehaviour
{
}
