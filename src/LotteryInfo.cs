using Mono.Data.Sqlite;
using UnityEngine;
/// <summary>
///抽奖相关说明的实体类
/// </summary>
public class LotteryInfo
{   
    //无参构造函数
    public LotteryInfo()
    {
    }
    //抽奖ID
    public int LotteryInfoID;
    //抽奖类型
    public string LotteryType;
    //目标id
    public int TargerId;
    //数量
    public int Quantity;
    //几率
    public int LotteryProbability;
    //描述
    public string LotteryDescription;
    //界面类型
    public int LotteryInterfaceType;
}
