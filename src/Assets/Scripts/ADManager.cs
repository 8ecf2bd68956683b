/*
 * Routes ad, analytics, payment, gift-code and activity-page requests from game code to the native
 * layer for the running platform: AndroidManager on Android, IOSManager's native functions on iOS,
 * and nothing elsewhere. Awake uses the static isExist flag to keep a single instance alive across
 * scene loads. Start initialises the Android bridge before it opens the banner. The two callback
 * methods take "state#name" strings and drive ButtonCanvas's revive and lose flow.
 */
using UnityEngine;

public class ADManager : MonoBehaviour {

	/// <summary>
	/// isExist is static, so an ADManager in a scene loaded later sees true and destroys itself,
	/// and the first object stays the instance.
	/// </summary>
	private static bool isExist = false;
	private static ADManager _instance;
	/// <summary>
	/// This normally returns the object that Awake stored in _instance.
	/// </summary>
	public static ADManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ADManager ();
			}
			return _instance;
		}

	}

	void Awake()
	{
		if (!isExist) {  
			DontDestroyOnLoad (gameObject);  
			isExist = true;  
			_instance = this;
		} else {  
			Destroy (gameObject);  
		}  
	}

	void Start()
	{
		// Init must run before OpenAd below, because every AndroidManager call is skipped while
		// its cached activity is null.
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.Init();
		}
		OpenAd ("banner");
	}

	/// <summary>
	/// Parses "state#name". For example, "1#level_fail_mfzs" gives adstate 1 and marks a revive
	/// video as available through ButtonCanvas.hasVideo, while any other state for that name ends
	/// the level at once through PostLose. Names other than the two checked are ignored. A string
	/// without '#' makes res[1] throw, and a non-numeric first part makes int.Parse throw.
	/// </summary>
	public void AdCheckCallBack(string back)
	{
		string[] res = back.Split (new char[]{ '#'});
		int adstate = int.Parse (res [0]);
		string adname = res [1];
		if (adname == "level_fail_mfzs") {
			if (adstate == 1) {
				Debug.Log ("ADManager:"+adname+": is ready ...");
				ButtonCanvas.hasVideo = true;
			} else {
				Debug.Log ("ADManager:"+adname+": is not ready ...");
				ButtonCanvas.Instance.PostLose ();
			}
		} 
		else if(adname == "home_mfzs")
		{
			if (adstate == 1) {
				Debug.Log ("ADManager:"+adname+": is ready ...");
			} else {
				Debug.Log ("ADManager:"+adname+": is not ready ...");
			}
		}
	}

	/// <summary>
	/// Uses the same "state#name" format as AdCheckCallBack. For the level-fail video, state 1
	/// revives the game and any other state shows the lose screen. The home video only produces a
	/// log line.
	/// </summary>
	public void VideoCallBack(string back)
	{
		string[] res = back.Split (new char[]{ '#'});
		int state = int.Parse (res [0]);
		string name = res [1];
		
		Debug.Log ("ADManager:id="+state+"  name="+name);
		if (name == "level_fail_mfzs") {
			if (state == 1) {	
				ButtonCanvas.Instance.ReviveGame ();
			} else {
				ButtonCanvas.Instance.PostLose ();
			}
		} 
		else if(name == "home_mfzs")
		{
			if (state == 1) {
				Debug.Log ("ADManager:"+name+" watch video success ...");
			} else {
				Debug.Log ("ADManager:"+name+" watch video faild ...");
			}
		}
	}

	public void OpenAd(string adName)
	{
		// On platforms other than Android and iOS only the log line below runs.
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.OpenAd(adName);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.OpenAd (adName);
		}
		Debug.Log ("ADManager:OpenAd->adName is " + adName);

	}

	public void CloseAd(string adName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.CloseAd(adName);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.CloseAd (adName);
		}	
		Debug.Log ("ADManager:CloseAd->adName is " + adName);

	}

	/// <summary>
	/// Nothing is returned here. ButtonCanvas instead waits for AdCheckCallBack to set hasVideo or
	/// call PostLose.
	/// </summary>
	public void IsAdReady(string adName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.IsAdReady(adName);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.IsAdReady (adName);
		}
		Debug.Log ("ADManager:IsAdReady->adName is " + adName);
	}

	public void ShockPhone()
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.ShockPhone();
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.ShockPhone ();
		} 		
	}
	//iTrack start
	public void TJCustomEvent(string eventId)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.TJCustomEvent(eventId);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.TJCustomEvent (eventId);
		} 		
	}
	
	/// <summary>
	/// Android overloads by argument count. iOS maps this one to TJCustomEvent2, just as the
	/// OrderPay overloads map to OrderPay2 and OrderPay3, so each argument list has its own native
	/// entry.
	/// </summary>
	public void TJCustomEvent(string eventId,string label)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.TJCustomEvent(eventId, label);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.TJCustomEvent2 (eventId, label);
		} 		
	}
	//iTrack end
	
	//-Gift Code--------
	public void OrderPay(int payId)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.OrderPay(payId);
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.OrderPay (payId);
		} 		
	}

	public void OrderPay(int payId,string userData)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.OrderPay(payId , userData);
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.OrderPay2 (payId , userData);
		} 		
	}

	/// <param name="price">      (分为单位)本付费点金额*</param>
	/// <param name="userData">   透传数据*</param>
	public void OrderPay(int payId , int price , string userData)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.OrderPay(payId , price , userData);
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.OrderPay3 (payId , price , userData);
		} 		
	}

	public void UseCDKey(string cdKey)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.UseCDKey(cdKey);
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.UseCDKey (cdKey);
		} 		
	}
	
	
	/// <summary>
	/// Returns the native flag for the gift id, or 0 on any platform other than Android and iOS.
	/// </summary>
	public int GetGiftCtrlFlagUse(int giftId)
	{
		if (Application.platform == RuntimePlatform.Android) {
			return AndroidManager.GetGiftCtrlFlagUse(giftId);
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return IOSManager.GetGiftCtrlFlagUse (giftId);
		} 
		return 0;
	}


	public void OpenActivityPage()
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.OpenActivityPage ();
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.OpenActivityPage ();
		} 		
	}

    public void OpenActivityNotice()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenActivityNotice();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenActivityNotice();
        }
    }

    public void OpenRank()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenRank();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenRank();
        }
    }
	//---Sdk Code--------
	public void OpenUserAgreement()
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidManager.OpenUserAgreement ();
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSManager.OpenUserAgreement ();
		} 		
	}
}
