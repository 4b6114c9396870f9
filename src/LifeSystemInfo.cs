using LitJson;

/// <summary>
/// Saved state of the lives system (Player.SetLifeInfo/GetLifeInfo). ToString gives the JSON
/// that is saved.
/// </summary>
public class LifeSystemInfo
{
    public int lifeCount = LifeSystem.MaxLives;
    public int MaxLifeCount = LifeSystem.MaxLives;
    public bool isInfinite;
    /// <summary>
    /// DateTime.Now.Ticks when the running refill period began; read only while lives are not full.
    /// </summary>
    public long refillStart;

    public override string ToString()
    {
        return JsonMapper.ToJson(this);
    }
}
