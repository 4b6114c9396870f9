using UnityEngine;

public class AtlasLoad : MonoBehaviour {
	/// <summary>
	/// Public fields are serialized by Unity and set in the Inspector.
	/// </summary>
	public UIAtlas[] LoadAtlas;
	public int SceneIndex;
	// Use this for initialization
	void Start () {
	}
	
}
