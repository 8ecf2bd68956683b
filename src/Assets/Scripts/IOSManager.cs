/*
 * Declares the iOS native functions that ADManager calls. DllImport("__Internal") binds them to
 * code linked into the app binary rather than a separate library. Each extern needs a native C
 * function with the same name and matching parameters. C names can't be overloaded, so the
 * variants with extra arguments use distinct names: TJCustomEvent2, OrderPay2 and OrderPay3.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSManager : MonoBehaviour {

	[DllImport("__Internal")]
	public static extern void OpenAd(string adName);

	[DllImport("__Internal")]
	public static extern void CloseAd(string adName);

	[DllImport("__Internal")]
	public static extern void IsAdReady(string adName);

	[DllImport("__Internal")]
	public static extern void ShockPhone();

	[DllImport("__Internal")]
	public static extern void TJCustomEvent(string eventId);

	[DllImport("__Internal")]
	public static extern void TJCustomEvent2(string eventId,string label);


	/// <summary>
	/// iOS 支付
	/// </summary>
	[DllImport("__Internal")]
	public static extern void OrderPay(int payId);

	/// <summary>
	/// iOS 支付，传透传参数
	/// </summary>
	/// <param name="userData">透传参数</param>
	[DllImport("__Internal")]
	public static extern void OrderPay2(int payId, string userData);

	/// <summary>
	/// iOS 支付，带金额和透传参数
	/// </summary>
	/// <param name="price">手机客户端设置的价钱</param>
	/// <param name="userData">透传参数</param>
	[DllImport("__Internal")]
	public static extern void OrderPay3(int payId,int price , string userData);

	[DllImport("__Internal")]
	public static extern void UseCDKey(string cdKey);//输入CDKey

	[DllImport("__Internal")]
	public static extern int GetGiftCtrlFlagUse(int giftId);

	[DllImport("__Internal")]
	public static extern void OpenActivityPage();//运营活动URL
	
	[DllImport("__Internal")]
	public static extern void OpenActivityNotice();//运营活动Notice

	[DllImport("__Internal")]
	public static extern void OpenRank();

	[DllImport("__Internal")]
	public static extern void OpenUserAgreement();


}
