using UnityEngine;
/// <summary>
/// 桥下触发器
/// </summary>
public class UnderBridge : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Order 3 draws the creep's sprite below the bridge art. Whichever bridge trigger a creep
    /// entered last decides its order.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        UnitCreep creep = other.gameObject.GetComponent<UnitCreep>();
        if (creep != null)
        {
            SpriteRenderer body = other.gameObject.transform.GetComponentInChildren<SpriteRenderer>();
            if (body != null)
                body.sortingOrder = 3;
        }
    }
}
