/*
 * Holds shared static multipliers, all starting at 1, for damage, hit points, shields and creep
 * movement speed.
 */
using UnityEngine;

public class GlobalStatsModifier : MonoBehaviour {

    public static float TowerToCreepDmg = 1;
    public static float CreepToTowerDmg = 1;
    public static float TowerHP = 1;
    public static float CreepHP = 1;
    public static float TowerShield = 1;
    public static float CreepShield = 1;
    public static float CreepMoveSpd = 1;
}
