/// <summary>
/// Kind of saved player data. Each member's name is its PlayerPrefs key, so names must not change.
/// </summary>
public enum PlayerDataType
{
    Tutorial,
    Material,
    Skill,
    Food,
    ChowHoundUnLock,
    TurretStrengthen,
    HideTurretUnLock,
    GrowthValue,
    Gold,
    Diamond,
    StrengthenEmpirical,
    LevelStars,
    SelectChowHoundId,
    LandUnLock,
    IsPreferentialSpree,
    IsFirstRecharge,
    IsBuyNoviceSpree
}
