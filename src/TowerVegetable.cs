using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Shows the player's total vegetable stock, which falls by one each time the tower is attacked.
/// </summary>
public class TowerVegetable : MonoBehaviour
{
    public static TowerVegetable instance;
    /// <summary>
    /// 蔬菜数量
    /// </summary>
    public UILabel labelCount;
    /// <summary>
    /// 蔬菜容器的最大值
    /// </summary>
    public int maxVegetables;

    /// <summary>
    /// 当前蔬菜数量
    /// </summary>
    public static int currentVegetable;
    /// <summary>
    /// 蔬菜数据
    /// </summary>
    List<PlayerPrefsDataValue> foodData;
    void Awake()
    {
        instance = this;
        // Before level 4 the counter is hidden and never initialised, so currentVegetable keeps
        // its last static value.
        if (Global.Player.GetPlayerLastLevel() < 4)
        {
            gameObject.SetActive(false);
            return;
        }
        Init();
    }
    void Start()
    {

    }
   public void Init(){
      
        ReadFood();
    }
    void ReadFood()
    {
        foodData = Global.Player.GetPlayerDataByType(PlayerDataType.Food);
        // Total is the sum of quantities across all food entries; with no entries it is 0.
        currentVegetable = 0;
        foreach (PlayerPrefsDataValue item in foodData)
        {
            currentVegetable += item.Quantity;
        }
        labelCount.text = currentVegetable.ToString();
    }

    public bool IsHaveFood()
    {
        if (currentVegetable > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 防御塔子体蔬菜被攻击后减少蔬菜数量，并且更新蔬菜面板
    /// </summary>
    public  void ConsumeVegetable()
    {
        // Nothing stops the count going below zero; callers should check IsHaveFood first. The
        // deduction comes from the first food entry with some left, so a list with none throws.
        currentVegetable--;
        labelCount.text = currentVegetable.ToString();
        PlayerPrefsDataValue food = foodData.Find(f => f.Quantity > 0);
        food.Quantity--;
        Global.Player.SetPlayerData(PlayerDataType.Food, food.KeyId, -1, true);
    }
}
