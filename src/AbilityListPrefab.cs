/*
 * A component that only holds an editable list of abilities.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityListPrefab : MonoBehaviour {

	public List<Ability> abilityList;
}
