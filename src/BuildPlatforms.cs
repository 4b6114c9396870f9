/*
 * Holds three scene object references hidden from the Inspector; Start and Update do nothing.
 */
using UnityEngine;

public class BuildPlatforms : MonoBehaviour {
	[HideInInspector]
	public GameObject BuildPlatForm;
	[HideInInspector]
	public GameObject BuildLeftArea;
	[HideInInspector]
	public GameObject BuildRightArea;
    void Start () {
	
	}
	
	void Update () {
	
	}
}
