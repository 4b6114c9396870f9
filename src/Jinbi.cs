using UnityEngine;

/// <summary>
/// Gold coins flying out when a material is sold.
/// </summary>
public class Jinbi : MonoBehaviour
{
    /// <summary>
    /// The gold count the coins fly to.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Shows the coins where they were put and moves them to the target in 0.5 s, then they go.
    /// </summary>
    public void Play()
    {
        gameObject.SetActive(true);
        iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", 0.5f, "oncomplete", "Arrived"));
    }

    private void Arrived()
    {
        Destroy(gameObject);
    }
}
