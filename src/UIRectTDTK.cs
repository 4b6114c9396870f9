using UnityEngine;

public static class UIRectTDTK {

	// The battle UI decides: UINGUI checks the point against its UI camera.
	public static bool IsCursorOnUI(Vector3 pointer) { return UINGUI.IsCursorOnUI(pointer); }
}
