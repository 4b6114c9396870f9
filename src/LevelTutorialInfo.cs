/// <summary>
/// Serializable record tying a level to a tutorial name and a prop grant.
/// </summary>
[System.Serializable]
public class LevelTutorialInfo
{
    public int LevelID;
    public string TutorialName;

    public int PropKeyID;
    public int PropQuantity;
}
