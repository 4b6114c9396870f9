using UnityEngine;

/// <summary>
/// Countdown mask over a seed's icon: its height falls from full to nothing over the seconds
/// (the battle's time, stopped while paused).
/// </summary>
public class RectMaskEffect : MonoBehaviour
{
    private Vector3 fullScale;
    private bool hasScale;
    private float duration;
    private float left;

    public void StartEffect(int seconds)
    {
        if (!hasScale)
        {
            fullScale = transform.localScale;
            hasScale = true;
        }
        duration = left = seconds;
        Show();
    }

    void Update()
    {
        if (left <= 0 || GameControl.IsPause()) return;
        left -= Time.deltaTime;
        Show();
    }

    void Show()
    {
        float fill = left > 0 ? left / duration : 0;
        transform.localScale = new Vector3(fullScale.x, fullScale.y * fill, fullScale.z);
    }
}
