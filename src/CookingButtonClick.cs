using UnityEngine;

public class CookingButtonClick : MonoBehaviour
{

    [HideInInspector]
    public int FoodId;
    public GameObject UILevelCookPanel;
    public FoodCookingPanel FoodCooking;

    /// <summary>
    /// NGUI calls this on click. It notifies the LevelCookPanel and hides it, then starts cooking
    /// FoodId only if it is positive.
    /// </summary>
    void OnClick()
    {
        LevelCookPanel lcp = UILevelCookPanel.GetComponent<LevelCookPanel>();
        lcp.OnCookButton();
        lcp.Hide();
        if (FoodId > 0)
        {
            FoodCooking.CookingFood(FoodId, UILevelCookPanel);
        }
		AudioManager2.Play ("执行操作");
    }
}
