/*
 * Carries a serialized list of UnitTower entries set on the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerListPrefab : MonoBehaviour {

	public List<UnitTower> towerList = new List<UnitTower>();
}
