/*
 * Marker for one tower, matched by towId; Hide destroys its game object.
 */
using UnityEngine;

public class UpgradeReminder : MonoBehaviour {

    public UpgradeReminder() { }

	public int		towId
    {
        set;get;
    }
    
    void Start() {
        
    }

    void Update()
    {

    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}
