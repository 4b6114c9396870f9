/// <summary>
/// Tutorial category, parsed from TutorialInfo.TutoriailType; the value is the key in the "Tutorial" save list.
/// </summary>
public enum TutorialType
{
    Level,
    Scene,
    Strengthen
}
