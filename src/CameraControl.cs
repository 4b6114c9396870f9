using UnityEngine;

public class CameraControl : MonoBehaviour {

	public static void Disable() { throw new System.NotImplementedException("Battle"); }
}
