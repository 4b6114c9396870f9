using UnityEngine;

public static class UIRectTDTK {

	public static bool IsCursorOnUI(Vector3 pointer) { throw new System.NotImplementedException("Battle"); }
}
