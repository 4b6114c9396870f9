/// <summary>
/// How a level task counts; the value is LevelTask.TargetResults in td.db.
/// </summary>
public enum TaskTargetResults
{
    Unlimited = 1,
    HighestLevel = 2,
    HarvestSeed = 3
}
