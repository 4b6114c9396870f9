using UnityEngine;

public class MaterialSeedEffect : MonoBehaviour {
    /// <summary>
    /// Holds a Seed reference; Start and Update do nothing.
    /// </summary>
    public Seed seed;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
