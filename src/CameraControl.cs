using UnityEngine;

public class CameraControl : MonoBehaviour {

	private static CameraControl instance;

	void Awake() { instance = this; }

	// Stops the battle camera control, as at game over.
	public static void Disable() {
		if (instance != null) instance.enabled = false;
	}
}
