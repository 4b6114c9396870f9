/*
 * A serializable pair of an integer key id and a quantity.
 */
using UnityEngine;
[System.Serializable]
public class PlayerPrefsDataValue 
{
	public int KeyId;
        public int Quantity;
}
