using UnityEngine;

[System.Serializable]
public class HPAttribute {

	public float HP;
	public float fullHP;
	public float fullHPDefault;

	// Optional HP bar: its x scale follows HP / fullHP.
	public Transform overlayHP;

	public void UpdateOverlay() {
		if (overlayHP == null || fullHP <= 0) return;
		Vector3 scale = overlayHP.localScale;
		scale.x = HP > 0 ? HP / fullHP : 0;
		overlayHP.localScale = scale;
	}
}
