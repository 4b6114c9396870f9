/*
 * A component that only holds an editable list of creep units.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreepListPrefab : MonoBehaviour {

	public List<UnitCreep> creepList = new List<UnitCreep>();
}
