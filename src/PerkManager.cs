using System;
using System.Collections.Generic;
using UnityEngine;

public class PerkManager : MonoBehaviour {

	public static int perkPoint;

	public static event Action<Perk> onNewTowerE;
	public static event Action<Perk> onNewAbilityE;
	public static event Action<int> onRegenLifeE;
	public static event Action<int[]> onRegenResourceE;
	public static event Action<int> onLifeBonusWaveClearedE;

	public static List<Perk> GetAllPerks() { throw new NotImplementedException("Abilities"); }
	public static bool Unlock(int ID) { throw new NotImplementedException("Abilities"); }
}
