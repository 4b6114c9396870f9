/// <summary>
/// Wok skill effect.
/// </summary>
public class GuoSkill : AbilityBase
{
}
