/*
 * Serializable pairing of a tower, a shown flag and an effect object.
 */
using UnityEngine;

[System.Serializable]
public class UnitAbility {
	
	public UnitTower tower;
	
	public bool isShow=false;
	
	public GameObject effect;
	
}
