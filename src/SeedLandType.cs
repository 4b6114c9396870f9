/*
 * Picks the land icon from LandSprite by the current level's map type, which is 1-based. Map type
 * 2 also shifts the icon's position.
 */
using UnityEngine;

public class SeedLandType : MonoBehaviour {

    /// <summary>
    /// 地的图标
    /// </summary>
    public SpriteRenderer Icon;

    public Sprite[] LandSprite;

	void Start () {
        Icon.sprite = LandSprite[Main.currentLevel.LevelMapType - 1];
        if (Main.currentLevel.LevelMapType == 2)
        {
            this.Icon.transform.localPosition = new Vector3(0, 0, 0.07f);
        }
	}
}
