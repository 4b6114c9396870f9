using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbilityManager : MonoBehaviour {

	public static AbilityManager abilityManager;

	// The level's abilities, set in the scene; button i uses ability i.
	public List<Ability> activeAbilityList = new List<Ability>();
	// Optional marker that follows the pointer while an ability waits for its target.
	public GameObject indicator;

	public static event Action<float> onUpdateEnergyE;

	private int selectedID = -1;
	private float[] cooldowns;			// each ability's full cooldown (ButtonAbilityItem runs Ability.cooldown down to 0)
	private float[] remaining;			// cooldown left, in unpaused game time
	private bool targetChecked;
	private Vector3 targetPos;

	void Awake() {
		abilityManager = this;
		cooldowns = new float[activeAbilityList.Count];
		remaining = new float[activeAbilityList.Count];
		for (int i = 0; i < activeAbilityList.Count; i++) {
			cooldowns[i] = activeAbilityList[i].cooldown;
			activeAbilityList[i].count = Global.Player.GetPlayerDataQuantityByKey(PlayerDataType.Skill, activeAbilityList[i].ID);
		}
	}

	void Update() {
		if (GameControl.IsPause()) return;
		for (int i = 0; i < remaining.Length; i++) {
			if (remaining[i] > 0) remaining[i] -= Time.deltaTime;
		}
	}

	public static List<Ability> GetActiveAbilityList() { return abilityManager.activeAbilityList; }
	public static int GetSelectedAbilityID() { return abilityManager.selectedID; }

	// 100: the selected one again, now unselected; 1: cooling down; 2: none left and too few diamonds to pay for one; 0: selected.
	public static int SelectAbility(int ID) {
		if (ID == abilityManager.selectedID) {
			UnselectAbility();
			return 100;
		}
		int status = abilityManager.Check(ID);
		if (status == 0) abilityManager.selectedID = ID;
		return status;
	}

	int Check(int ID) {
		Ability ability = activeAbilityList[ID];
		if (remaining[ID] > 0) return 1;
		if (ability.count == 0 && Global.Player.GetDiamond() < ability.diamondCount) return 2;
		return 0;
	}

	public static void UnselectAbility() {
		abilityManager.selectedID = -1;
		if (abilityManager.indicator != null) abilityManager.indicator.SetActive(false);
	}

	// Fires at the checked target: uses one from the Skill list (or pays its diamond price when none is left),
	// starts the cooldown and spawns the effect. -1 when it did not fire.
	public static int ActivateAbility(int ID) {
		AbilityManager am = abilityManager;
		if (!am.targetChecked || am.Check(ID) != 0) return -1;
		am.targetChecked = false;

		Ability ability = am.activeAbilityList[ID];
		if (ability.count > 0) {
			ability.count--;
			Global.Player.SetPlayerData(PlayerDataType.Skill, ability.ID, -1);
		}
		else {
			Global.Player.SetDiamond(-ability.diamondCount);
		}
		ability.cooldown = am.cooldowns[ID];
		am.remaining[ID] = am.cooldowns[ID];

		GameObject effect = ObjectPoolManager.Spawn(ability.visualEffect, am.targetPos, ability.visualEffect.transform.rotation);
		if (effect.GetComponent<Shield>() != null || effect.GetComponent<Temptation>() != null) am.StartCoroutine(Use(effect));
		return 0;
	}

	// Shield and Temptation hide themselves in Start, so they are used once it has run.
	static IEnumerator Use(GameObject effect) {
		yield return null;
		Shield shield = effect.GetComponent<Shield>();
		if (shield != null) shield.Use();
		else effect.GetComponent<Temptation>().Use(1 << LayerManager.LayerCreep() | 1 << LayerManager.LayerCreepF());
	}

	// A tower under the pointer for Tower abilities, a road cell for Road ones, any ground for the others.
	public static bool CheckTargetArea(Vector3 pointer) {
		AbilityManager am = abilityManager;
		Ability ability = am.activeAbilityList[am.selectedID];
		Ray ray = Camera.main.ScreenPointToRay(pointer);
		RaycastHit hit;
		am.targetChecked = false;
		if (ability.targetArea == AbilityTargetArea.Tower) {
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerManager.LayerTower()) && hit.collider.GetComponent<UnitTower>() != null) {
				am.targetPos = hit.transform.position;
				am.targetChecked = true;
			}
		}
		else if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			am.targetPos = hit.point;
			am.targetChecked = true;
			if (ability.targetArea == AbilityTargetArea.Road) {
				NodeCell cell = RouteNode.GetNearestNode(hit.point, BuildManager.buildManager.node.GetNodeGraph());
				am.targetChecked = cell != null && cell.isRoad;
				if (am.targetChecked) am.targetPos = cell.pos;
			}
		}
		return am.targetChecked;
	}

	// True while some seed is not yet ripe.
	public static bool CheckIsNotMatureSeed() {
		return GameControl.GetAllSeed().Exists(s => !s.IsMature);
	}

	public static void ShowIndicator(Vector3 pointer) {
		GameObject indicator = abilityManager.indicator;
		RaycastHit hit;
		if (indicator == null || !Physics.Raycast(Camera.main.ScreenPointToRay(pointer), out hit, Mathf.Infinity)) return;
		indicator.transform.position = hit.point;
		indicator.SetActive(true);
	}

	// Abilities that fire at once have no tap: their target is where their effect places itself.
	public void TargetCheckedTrigger() {
		targetPos = activeAbilityList[selectedID].visualEffect.transform.position;
		targetChecked = true;
	}

	public void ClearCheckedTrigger() { targetChecked = false; }
}
