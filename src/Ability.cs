/*
 * Serializable data for one ability: cooldown, stock, diamond price, target area and effect
 * prefab.
 */
using UnityEngine;

[System.Serializable]
public class Ability {

	public int ID;
	public string name;
	public string CNname;
	public string iconName;
	public string iconUnavailableName;

	public float cooldown;
	public int count;
	public int diamondCount;

	public AbilityTargetArea targetArea;
	public GameObject visualEffect;
}
