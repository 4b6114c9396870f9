/*
 * Describes one ability effect as a type, a modifier type and a list of float values, with SetType
 * keeping the list's length matched to that type. The constructor and every type change go through
 * SetType, which resizes the values while keeping existing entries. Clone gives an independent
 * copy.
 */
using UnityEngine;

[System.Serializable]
public class AbilityEffect {

	public _AbilityEffects		type = new _AbilityEffects ();
	public _ModifierType		modType;

	public float[]				value = new float[2];
	public int					valueCount = 1;

	public bool					enableModTypeVal = true;


	public AbilityEffect() {
		SetType( type );
	}

	
	public AbilityEffect Clone(){
		AbilityEffect copy = new AbilityEffect();
		copy.type = type;
		// A fresh array lets the copy's values change without touching the original's.
		copy.value = new float[value.Length];
		for( int i = 0; i < value.Length; i++ ){
			copy.value[i] = value[i];
		}
		copy.valueCount = valueCount;
		copy.enableModTypeVal = enableModTypeVal;
		copy.modType = modType;

		return copy;
	}


		
	//Resets Var to rightful specs on changing type
	public void SetType(_AbilityEffects abilType) {

		type = abilType;

		// Each branch sets how many values the type takes and whether modType applies. A type
		// matching no branch keeps its previous settings but is still resized below.
		if( type == _AbilityEffects.OnTarget ){
			
			valueCount = 1;
			enableModTypeVal = true;
		}

		else if( type == _AbilityEffects.AOESlow ){
			
			valueCount = 2;
			enableModTypeVal = false;
		}

		else if( type == _AbilityEffects.AOEStun ){
			
			valueCount = 1;
			enableModTypeVal = false;
		}

		else if( type == _AbilityEffects.AOEDotUnit ){
			
			valueCount = 3;
			enableModTypeVal = false;
		}
		
		else if( type == _AbilityEffects.AOEDotArea ){
			
			valueCount = 3;
			enableModTypeVal = false;
		}

		else if( type == _AbilityEffects.AOEArmorReduction ){
			
			valueCount = 2;
			enableModTypeVal = false;
		}
		
		else if( type == _AbilityEffects.AOEBoost ){
			
			valueCount = 5;
			enableModTypeVal = false;
		}

		else if( type == _AbilityEffects.AOERepair ){
			
			valueCount = 1;
			enableModTypeVal = false;
		}

		else if( type == _AbilityEffects.AOEShield ){
			
			valueCount = 1;
			enableModTypeVal = false;
		}

		MatchValueToCount ();
	}
	
	
	//Fill Value with Zeros to match the correct Value Count
	void MatchValueToCount() {
		// Truncates or pads the array: values {3, 7} with valueCount 3 become {3, 7, 0}, and with
		// valueCount 1 become {3}.
		float[] valueMatch = new float[valueCount];
		for( int i = 0; i < valueMatch.Length; i ++ ){
			if( i < value.Length){
				valueMatch[i] = value[i];
			}
			else{
				valueMatch[i] = 0;
			}
		}
		value = valueMatch;
	}
}
