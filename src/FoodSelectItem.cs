/*
 * Holds the food and level id of one dish item for click handlers to read back.
 */
using UnityEngine;

public class FoodSelectItem : MonoBehaviour
{

    public FoodInfo food;

    public int levelid;


}
