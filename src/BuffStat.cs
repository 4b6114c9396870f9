using UnityEngine;

[System.Serializable]
public class BuffStat {

	public GameObject effect;		// shown on a creep the tower stuns, until the stun ends (UnitCreep.ApplyBuff)

	public BuffStat Clone() { return new BuffStat() { effect = effect }; }
}
