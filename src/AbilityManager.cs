using System;
using System.Collections.Generic;
using UnityEngine;

public class AbilityManager : MonoBehaviour {

	public static AbilityManager abilityManager;

	public List<Ability> activeAbilityList;

	public static event Action<float> onUpdateEnergyE;

	public static List<Ability> GetActiveAbilityList() { throw new NotImplementedException("Abilities"); }
	public static int GetSelectedAbilityID() { throw new NotImplementedException("Abilities"); }
	public static int SelectAbility(int ID) { throw new NotImplementedException("Abilities"); }
	public static void UnselectAbility() { throw new NotImplementedException("Abilities"); }
	public static int ActivateAbility(int ID) { throw new NotImplementedException("Abilities"); }
	public static bool CheckTargetArea(Vector3 pointer) { throw new NotImplementedException("Abilities"); }
	public static bool CheckIsNotMatureSeed() { throw new NotImplementedException("Abilities"); }
	public static void ShowIndicator(Vector3 pointer) { throw new NotImplementedException("Abilities"); }

	public void TargetCheckedTrigger() { throw new NotImplementedException("Abilities"); }
	public void ClearCheckedTrigger() { throw new NotImplementedException("Abilities"); }
}
