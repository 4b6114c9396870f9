using UnityEngine;

// 充值数据
public class PaymentObject
{
	/// <summary>
	/// 充值成功回调的类
	/// </summary>
	public string ExchangeCallbackGameObject{ set;get;}
	/// <summary>
	/// 充值成功回调
	/// </summary>
	public string ExchangeCallback{set;get;}
	/// <summary>
	/// 安卓充值号
	/// </summary>
	public string AndroidNumber{ set;get;}
	/// <summary>
	/// 计费点
	/// </summary>
	public string PayCode{ set;get;}
	/// <summary>
	/// cdma计费点
	/// </summary>
	public string CDMAIAP{ set;get;}
}

/// <summary>
/// 联通充值
/// </summary>
public class PaymentScrpitUnicom
{
	static PaymentScrpitUnicom _Instance;
	/// <summary>
	/// 联通充值单例
	/// </summary>
	/// <value>The instance.</value>
	public static PaymentScrpitUnicom Instance {
		get {
			if( _Instance == null ){
				_Instance = new PaymentScrpitUnicom();
			}
			return _Instance;
		}
	}
	
	AndroidJavaObject activity;
	/// <summary>
	/// Private, so the only instance comes from Instance; it caches the activity that is current at
	/// first use.
	/// </summary>
	PaymentScrpitUnicom(){
		AndroidJavaClass jc= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
	}

	public void Pay( PaymentObject paymentObject){
		// Arguments go positionally in one string array, so the native Pay method must read them
		// in this same order.
		activity.CallStatic("Pay", 
		                    new string[]{paymentObject.ExchangeCallbackGameObject,
			paymentObject.ExchangeCallback ,
			paymentObject.AndroidNumber,
			paymentObject.PayCode,
			paymentObject.CDMAIAP});
	}
}
