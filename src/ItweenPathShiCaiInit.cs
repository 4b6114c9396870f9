using UnityEngine;

/// <summary>
/// 初始化 食材 飞入 Itween 曲线 
/// 曲线的起点 默认在 起始位置
/// 曲线的终点 通过获取食材 Button在 Livemap 上的位置，动态设置
/// 
/// 抛物线的起点  策划需求的  锚点真是位置
/// </summary>
public class ItweenPathShiCaiInit : MonoBehaviour 
{
	public GameObject Cash;
    public GameObject SeedListButton;
    private iTweenPath path;

    void Start()
    { 
        path =  GetComponent<iTweenPath>();

        // Name compared case-insensitively picks the path; any other name leaves the nodes as set
        // in the editor.
        if (gameObject.name.ToLower() == "itweenwaypointshicai")
        {
            // 设置起点 
            path.nodes.Clear(); 
            path.nodes.Add(new Vector3(6.166893f, -0.281168f, 0));
            path.nodes.Add(new Vector3(5.860773f, -0.5884105f, 0));
             
            GetLastNode_shicaipath();
        }
        else  if (gameObject.name.ToLower() == "itweenwaypoint"  )// 产豆子的烧杯
        {
            // 设置起点 
            path.nodes.Clear();
            path.nodes.Add(new Vector3(6.642716f, 0.1260035f, 0));
            path.nodes.Add(new Vector3(6.689751f, 0.5282487f, 0));

            GetLastNode_douzipath();
        }
        else if (gameObject.name.ToLower() == "beibaojinbiluxian")// 背包金币
        {
            // 设置起点 
            path.nodes.Clear();
            path.nodes.Add(new Vector3(-33.8f, 0.0996f, 0));
            path.nodes.Add(new Vector3(-33.36628f, -0.1844309f, 0));
        }
    }

    /// <summary>
    ///   计算获取食材曲线的终点
    /// </summary>
    private void GetLastNode_shicaipath()
    { 
        // End node is the button's world position read once at Start; later moves of the button
        // are not followed.
        path.nodes.Add(SeedListButton.transform.position);
    }
     
    /// <summary>
    ///  亚当斯的 烧杯 计算产豆子曲线的 终点 ( 和 背包飞入曲线终点 一样 )
    /// </summary>
    private void GetLastNode_douzipath()
    {
        // Child of Cash so the fixed local offset turns into a world point that follows Cash's
        // placement and scale at Start.
        GameObject wayPoint = new GameObject();
        wayPoint.transform.parent = Cash.transform;
        wayPoint.transform.localScale = new Vector3(1 , 1 , 1);       // 依据 MLshuipaotai的预设
        wayPoint.transform.localPosition = new Vector3(-50.73996f, 3.051758f, 0);
        path.nodes.Add(wayPoint.transform.position);
    }
}
