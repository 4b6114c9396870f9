using UnityEngine;

public class AbilityBase : MonoBehaviour
{
    /// <summary>
    /// Hidden from the Inspector, though still public to other scripts.
    /// </summary>
    [HideInInspector]
    public AbilityBase ability;

    /// <summary>
    /// Determines whether this instance is stunned.
    /// </summary>
    public bool IsStunned;
}
