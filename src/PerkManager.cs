/*
 * Keeps the scene's perks and unlocks them for resources. Unlocked perks give life and resource
 * each second of unpaused play, plus a life bonus whenever SpawnManager reports a cleared wave.
 * The static methods use the instance set in Awake, so a PerkManager must exist before they are
 * called. Awake also resets perkPoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PerkManager : MonoBehaviour {

	public static int perkPoint;			// one per perk unlocked

	// The level's perks, set in the scene.
	public List<Perk> perkList = new List<Perk>();

	public static event Action<Perk> onNewTowerE;
	public static event Action<Perk> onNewAbilityE;
	public static event Action<int> onRegenLifeE;
	public static event Action<int[]> onRegenResourceE;
	public static event Action<int> onLifeBonusWaveClearedE;

	private static PerkManager instance;
	private float regenTime;

	void Awake() {
		instance = this;
		perkPoint = 0;
	}

	void OnEnable() { SpawnManager.onWaveClearedE += OnWaveCleared; }
	void OnDisable() { SpawnManager.onWaveClearedE -= OnWaveCleared; }

	public static List<Perk> GetAllPerks() { return instance.perkList; }

	// Pays the perk's costs and unlocks it.
	public static bool Unlock(int ID) {
		Perk perk = instance.perkList[ID];
		// Any nonzero code from IsAvailable refuses the unlock.
		if (perk.unlocked || perk.IsAvailable() != 0) return false;
		// Costs are negated so GainResource takes them off, e.g. costs {30} becomes {-30}.
		GameControl.GainResource(Array.ConvertAll(perk.costs, c => -c));
		perk.unlocked = true;
		perkPoint++;
		return true;
	}

	// Once a second of unpaused play, the unlocked perks give their life and resource.
	void Update() {
		if (GameControl.IsPause()) return;
		regenTime += Time.deltaTime;
		if (regenTime < 1) return;
		// Subtracting keeps the leftover time, so a total of 1.2 s leaves 0.2 s toward the next
		// payout.
		regenTime -= 1;
		int life = 0, resource = 0;
		foreach (Perk perk in perkList) {
			if (!perk.unlocked) continue;
			life += perk.lifeRegen;
			resource += perk.resourceRegen;
		}
		if (life > 0) {
			GameControl.GainLife(life);
			if (onRegenLifeE != null) onRegenLifeE(life);
		}
		if (resource > 0) {
			int[] val = new int[] { resource };
			GameControl.GainResource(val);
			if (onRegenResourceE != null) onRegenResourceE(val);
		}
	}

	void OnWaveCleared(int waveID) {
		int life = 0;
		foreach (Perk perk in perkList) {
			if (perk.unlocked) life += perk.lifeBonusWaveCleared;
		}
		if (life == 0) return;
		GameControl.GainLife(life);
		if (onLifeBonusWaveClearedE != null) onLifeBonusWaveClearedE(life);
	}
}
