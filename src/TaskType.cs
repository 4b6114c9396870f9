/// <summary>
/// Kind of a level task; the value is LevelTask.TaskTypeId in td.db.
/// </summary>
public enum TaskType
{
    PlantingSeeds = 1,
    BuildTurret = 2,
    TowerCount = 3
}
