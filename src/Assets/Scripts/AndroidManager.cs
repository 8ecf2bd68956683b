/*
 * Calls Java methods by name on the current Unity Android activity through AndroidJavaObject. Init
 * looks up UnityPlayer.currentActivity once and caches it in a static field. Every other method
 * checks that field first. While it is null, a method does nothing or returns a default (0, false
 * or a placeholder string), so calls made before Init reach no Java code.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour {
	
	private static AndroidJavaClass m_unityPlayer;
	/// <summary>
	/// This is the only target of all calls, and it stays null until Init runs.
	/// </summary>
	private static AndroidJavaObject m_curActivity;
	
	public static void Init()
	{

		m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The activity is fetched once here, and all later calls reuse this reference.
		m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

	}

	//Ad
	public static void IsAdReady(string nameAd)
	{
		if(m_curActivity != null)
		{
			// The Java result is not read here, so readiness has to be reported back by another
			// route.
			m_curActivity.Call("isAdReady", nameAd);
		}
	}

	public static void OpenAd(string nameAd)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("openAd" , nameAd);
		}
	}
	
	public static void CloseAd(string nameAd)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("closeAd" , nameAd);
		}
	}

	public static void UseCDKey(string cdKey)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("useCDKey" , cdKey);
		}
	}
	
	
	public static int GetGiftCtrlFlagUse(int giftId)
	{
		if (m_curActivity != null) {
			// Call<int> reads the Java int return value; without a cached activity the method
			// returns 0 instead.
			return m_curActivity.Call<int>("getGiftCtrlFlagUse" , giftId);
		}
		return 0;
	}

	public static void OpenExitGame()
	{
		if (m_curActivity != null) {
			m_curActivity.Call("openExitGame");
		}
	}
	public static bool IsSupportExit()
	{
		if (m_curActivity != null) {
			// Returns false without an activity, which makes ButtonCanvas fall back to its own
			// exit panel.
			return m_curActivity.Call<bool>("isSupportExit");
		}
		return false;
	}

	public static void OpenActivityPage()
	{
		if (m_curActivity != null) {
			m_curActivity.Call("openActivity");
		}
	}

    public static void OpenActivityNotice()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivityNotice");
        }
    }

    public static void OpenRank()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openRank");
        }
    }
	//Sdk
	public static void OpenUserAgreement()
	{
		if (m_curActivity != null) {
			m_curActivity.Call("openUserAgreement");
		}
	}
	
	public static void OrderPay(int payId)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("orderPay" , payId);
		}
	}


	public static void OrderPay(int payId , string userData)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("orderPay" , payId , userData);
		}
	}

	
	/// <summary>
	/// All three OrderPay overloads call the same Java name "orderPay". The Java method is chosen
	/// by the signature that Call builds from the C# argument types, for example (int) versus (int,
	/// String) versus (int, int, String).
	/// </summary>
	public static void OrderPay(int payId , int price , string userData)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("orderPay" , payId , price , userData);
		}
	}

	public static bool IsMoreGameBtn()
	{
		if (m_curActivity != null) {
			return m_curActivity.Call<bool>("isMoreGameBtn");
		}
		return false;
	}

	public static void OpenMoreGame()
	{
		if (m_curActivity != null) {
			m_curActivity.Call("openMoreGame");
		}
	}
	//iTrack
	public static void TJCustomEvent(string eventId)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("TJCustomEvent" , eventId);
		}
	}

	public static void TJCustomEvent(string eventId,string label)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("TJCustomEvent" , eventId,label);
		}
	}
	//手机震动
	public static void ShockPhone()
	{
		if (m_curActivity != null) {
			m_curActivity.Call("ShockPhone");
		}
	}
	//广告墙
	/**
	 * 广告墙图标点击事件
	 * @param id
	 */
	public static void OnIconClicked(int id)
	{
		if (m_curActivity != null) {
			m_curActivity.Call("OnIconClicked" , id);
		}
	}
	
	/**
	 * 获取广告墙URL
	 * @param id 广告墙序号
	 */
	public static string GetIconURL(int id)
	{
		// When no activity is cached, the caller gets this placeholder text instead of a URL.
		string iconUrl = "the iconURL is null...";
		if (m_curActivity != null) {
			iconUrl = m_curActivity.Call<string>("GetIconURL" , id);
		}
		return iconUrl;
	}
	
	/**
	 * 获取广告墙数量
	 */
	public static int GetIconCount()
	{
		// The count stays 0 when no activity is cached.
		int count = 0;
		if (m_curActivity != null) {
			count = m_curActivity.Call<int>("GetIconCount");
		}
		return count;
	}
}
