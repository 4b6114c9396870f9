using UnityEngine;
/// <summary>
/// 无敌区触发器
/// </summary>
public class InvincibleState : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    /// <summary>
    /// Any collider carrying a UnitCreep ends that creep's invincibility on entry. Other colliders
    /// are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        UnitCreep creep = other.gameObject.GetComponent<UnitCreep>();

        if(creep != null)
        {
            creep.ExitInvincibleState();
        }
    }
}
