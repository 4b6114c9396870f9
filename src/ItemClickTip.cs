/*
 * Shows a tip with this item's Name label text and RewardIco sprite while it is pressed, and hides
 * it on release.
 */
using UnityEngine;

public class ItemClickTip : MonoBehaviour
{
    private void OnPress(bool isDown)
    {
        if(isDown)
        {
            string name = gameObject.transform.FindChild("Name").GetComponent<UILabel>().text;
            string spritename = gameObject.transform.FindChild("RewardIco").GetComponent<UISprite>().spriteName;
            // Passes this item's world position and an offset of (0, 120).
            TipPanel.tipPanel.Show(name, spritename, gameObject.transform.position, new Vector2(0, 120));
        }
        else
        {
            TipPanel.tipPanel.Hide();
        }
    }
}
