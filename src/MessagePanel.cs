/*
 * Toggles a message panel: Start hides it and publishes it as messagePanel; Show resets its scale
 * and activates it, and Hide deactivates it.
 */
using UnityEngine;

public class MessagePanel : MonoBehaviour {

    public static MessagePanel messagePanel;

	void Start () {
        Hide();
        messagePanel = this;
	}

    private bool isShow = false;

    public void Hide()
    {
        isShow = false;
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        if (isShow)
        {
            Hide();
        }
        this.transform.localScale =Vector3.one ;
        this.gameObject.SetActive(true);
        isShow = true;
    }
}
