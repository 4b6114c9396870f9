/// <summary>
/// Tutorial step for a tower's senior skill.
/// </summary>
public class TutorialTowerSeniorSkill : SceneBase
{
}
