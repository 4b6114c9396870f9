/*
 * When a collider with a UnitCreep component enters this trigger, the first SpriteRenderer in that
 * object or its children gets sorting order 7.
 */
using UnityEngine;
/// <summary>
/// 桥上触发器
/// </summary>
public class OnBridge : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
    void OnTriggerEnter(Collider other)
    {
        UnitCreep creep = other.gameObject.GetComponent<UnitCreep>();
        if(creep != null)
        {
            SpriteRenderer body = other.gameObject.transform.GetComponentInChildren<SpriteRenderer>();
            if (body != null)
                body.sortingOrder = 7;
        }
    }
}
