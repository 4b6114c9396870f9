/// <summary>
/// OnTarget is zero, the value any unset _AbilityEffects field holds.
/// </summary>
public enum _AbilityEffects {
	OnTarget, AOESlow, AOEStun, AOEDotUnit, AOEDotArea, AOEArmorReduction, AOEBoost, AOERepair, AOEShield
}
