/*
 * Connects Unity to native store functions linked into the iOS build and grants purchased goods
 * into the player's save. Start initializes the native store on iPhone, and PurchaseItem asks
 * CanProcessPayments before it starts a native purchase; on other platforms every wrapper returns
 * false or does nothing. ProvideContent first forwards a finished product identifier to
 * CallbackGameObj by SendMessage. If that throws, it looks the identifier up in the database and
 * grants each matching IOSIAPInfo row by its IAPType and ProductType. All grants go through
 * Global.Player, and diamond grants refresh the on-screen count through LifeSystem.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class PaymentScrpit : MonoBehaviour
{
	/// <summary>
	/// "__Internal" binds to functions statically linked into the iOS player. They cannot be
	/// resolved on other platforms, which is why each wrapper checks RuntimePlatform.IPhonePlayer
	/// first.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _iniStore();

	[DllImport("__Internal")]
	private static extern bool _canProcessPayments();

    [DllImport("__Internal")]
    private static extern bool _isProcessPayments();

    [DllImport("__Internal")]
    private static extern void _purchaseItem(string identifier);

    /// <summary>
    /// 充值成功回调
    /// </summary>
    [HideInInspector]
    public GameObject CallbackGameObj;

    /// <summary>
    /// 充值成功回调函数名 
    /// </summary>
    [HideInInspector]
    public string CallbackGameObjFunName;

    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _iniStore();
        }
    }

    /// <summary>
    /// Returns false on every platform other than iPhone, so PurchaseItem does nothing there.
    /// </summary>
    public bool CanProcessPayments()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _canProcessPayments();
        }

        return false;
    }

    public bool IsProcessPayments()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _isProcessPayments();
        }

        return false;
    }

    /// <summary>
    /// Does nothing when payments are unavailable, and returns no result; completion is not
    /// reported by this method.
    /// </summary>
    public void PurchaseItem(string identifier)
    {
        if (CanProcessPayments())
        {
            _purchaseItem(identifier);
        }
    }

    /// <summary>
    /// Only logs the identifier; it grants nothing.
    /// </summary>
    public void iOSIAPCallback(string identifier)
    {
		Debug.Log("callback: " + identifier);        
    }

    /// <summary>
    /// 后台充值后根据需求发放对应的物品，或经验等。
    /// 根据iOS的IAP名称，在数据库中查询对应的iOS物品信息。进行判断该IAP是物品或经验等
    /// </summary>
    /// <param name="identifier"></param>
    public void ProvideContent(string identifier)
    {
        
        // The normal path hands the identifier to the object and method name set in
        // CallbackGameObj and CallbackGameObjFunName. Any exception, for instance from
        // CallbackGameObj being null, switches to granting the goods directly below.
        try
        {//当购买成功后，回调函数，有些无法成功回调或是其他原因导致回调失败（暂时无法解决原因）
            Debug.Log("正常购买: " + identifier);
            CallbackGameObj.SendMessage(CallbackGameObjFunName, identifier);
        }
        catch
        {
            Debug.Log("后台购买: " + identifier);
            // Each row returned for the identifier is granted in turn, so one identifier can grant
            // several products. A null list grants nothing, and a row with an unknown IAPType is
            // skipped.
            List<IOSIAPInfo> infos = Global.DB.GetIOSIAPInfoByIAPNum(identifier);
            if (infos!=null)
            {
                infos.ForEach(delegate(IOSIAPInfo info)
                {
                    Debug.Log("IAPType: " + info.IAPType);
                    switch (info.IAPType)
                    {
                        case "Shop":
                            SeedShopProduct(info);
                            break;
                        // The goods are granted first and the purchase flag is set afterwards; the
                        // two spree types differ only in which flag they set.
                        case "NovicePackage":
                            SeedSpreeProduct(info);
                            Global.Player.SetIsBuyNoviceSpree(true);
                            break;
                        case "PreferentialSpree":
                            SeedSpreeProduct(info);
                            Global.Player.SetIsBuyPreferentialSpree(true);
                            break;
                        case "GameShop":
                            SeedGameShopProduct(info);
                            break;
                        default:
                            break;
                    }


                });
            }
        }

    }

    /// <summary>
    /// 充值商店产品购买完成发放
    /// </summary>
    /// <param name="info"></param>
    private void SeedShopProduct(IOSIAPInfo info)
    {
        if (info.ProductType == "Diamond")//充值钻石
        {
            Debug.Log("充值钻石");
            // First-recharge bonus: while the flag is unset, quantity plus give quantity is added.
            // For example, 60 + 60 adds 120 and sets the flag, and the next purchase of the same
            // row adds only 60.
            if (!Global.Player.GetIsFirstRecharge())//首充时发钻
            {
                Debug.Log("首充");
                Global.Player.SetDiamond(info.ProductQuantity + info.ProductGiveQuantity);//首充发钻
                Global.Player.SetIsFirstRecharge(true);
            }
            else
            {
                Global.Player.SetDiamond(info.ProductQuantity);//非首充发钻
            }
            
            //修改钻石显示数量
            UpdateDiamondUI();
        }
        else if (info.ProductType == "Life")//无限生命
        {
            Debug.Log("无限生命");
            // If a LifeSystem exists in the scene, it is updated directly. Otherwise the saved
            // life info is replaced.
            LifeSystem lifeSystem = GameObject.FindObjectOfType<LifeSystem>();
            if (lifeSystem != null)//在游戏中购买
            {
                lifeSystem.SetInfiniteLife();
                lifeSystem.LifeCountChanged();
            }
            else//不在游戏中购买
            {
                // A fresh object replaces the saved info, so only isInfinite and lifeCount (that
                // new object's MaxLifeCount) are chosen here. Any other fields take a new
                // LifeSystemInfo's defaults.
                LifeSystemInfo info2 = new LifeSystemInfo();
                info2.isInfinite = true;
                info2.lifeCount = info2.MaxLifeCount;
                Global.Player.SetLifeInfo(info2);
            }
        }
    }

    /// <summary>
    /// 游戏中购买发放
    /// </summary>
    /// <param name="info"></param>
    private void SeedGameShopProduct(IOSIAPInfo info)
    {
        // Only diamonds are granted here, with no first-recharge bonus; other product types are
        // ignored.
        if (info.ProductType == "Diamond")
        {
            Global.Player.SetDiamond(info.ProductQuantity);

            UpdateDiamondUI();
        }
    }

    /// <summary>
    /// 礼包产品发放
    /// </summary>
    /// <param name="info"></param>
    private void SeedSpreeProduct(IOSIAPInfo info)
    {
        Debug.Log("礼包" + info.ProductType);
        switch (info.ProductType)
        {
            // The case labels must match the ProductType text in the data exactly, including this
            // spelling.
            case "Glod":
                Global.Player.SetPlayerGold(info.ProductQuantity);
                break;
            case "Life":
                LifeSystem lifeSystem = GameObject.FindObjectOfType<LifeSystem>();
                if (lifeSystem != null)//在游戏中购买
                {
                    // Adds one life per unit through the live LifeSystem, so its own limits apply
                    // to each call.
                    for (int i = 0; i < info.ProductQuantity; i++)
                    {
                        lifeSystem.AddLifeOnce();
                    }
                }
                else//不在游戏中购买
                {
                    // Saved lives are added and clamped. For example, 3 lives with a max of 5 plus
                    // a quantity of 4 gives 7, which is stored as 5.
                    LifeSystemInfo info2 = Global.Player.GetLifeInfo();
                    info2.lifeCount += info.ProductQuantity;
                    if (info2.lifeCount > info2.MaxLifeCount)
                    {
                        info2.lifeCount = info2.MaxLifeCount;
                    }
                    Global.Player.SetLifeInfo(info2);
                }
                break;
            case "Props":
                // Adds ProductQuantity to the Skill entry keyed by ProductID, using
                // SetPlayerData's summation, which moves that entry to the front of the list.
                Global.Player.SetPlayerData(PlayerDataType.Skill, info.ProductID, info.ProductQuantity);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 修改钻石显示数量
    /// </summary>
    private void UpdateDiamondUI()
    {
        Debug.Log("更新钻石UI");
        // Pushes the saved diamond total to the label through LifeSystem's static method.
        LifeSystem.UpdateDiamondLabel(Global.Player.GetDiamond());
    }
}
