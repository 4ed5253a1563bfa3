/*
 * Collects gameplay and purchase analytics and forwards them to the TalkingData SDK through a
 * single Unity object that persists across scenes. Most static report methods check their string
 * arguments and build a key–value dictionary. They pass it to onEvent, which appends device
 * details, logs it and sends it only when CheckPlatformIsOK allows: enableTalkingData must be set
 * and the app must run on Android. The level methods call TDGAMission directly. Purchase handlers
 * subscribe to PGIAPManager billing events while enabled, and the SDK session starts in Start,
 * ends on pause or quit, and restarts on resume.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using LitJson;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class CollectInfoManager : MonoBehaviour{
	
	/// <summary>
	/// Gates only the Log helper; events are still sent when this is false.
	/// </summary>
	public bool enableLog = false;

	/// <summary>
	/// Master switch read by CheckPlatformIsOK; when false nothing reaches the SDK and OnGUI shows
	/// a warning box.
	/// </summary>
	public bool   enableTalkingData = true;
	/// <summary>
	/// The warning box is drawn at TipBar_YPos + TipBar_YDelta, which is y = 50 with these values.
	/// </summary>
	private int TipBar_YPos			= 20;
	private int TipBar_YDelta		= 30;
	private bool TipBar_Show		= true;
	
	/// <summary>
	/// Seconds accumulated in OnGUI; once it passes 30 the tip bar is hidden for the rest of the
	/// run.
	/// </summary>
	private float currentShowTime = 0.0f;

	/// <summary>
	/// Order id of the latest purchase request; BuyStart sets it and BuyFinished reports it, so
	/// only one pending purchase is tracked at a time.
	/// </summary>
	private string OrderID = string.Empty;
	
	private static CollectInfoManager m_pIns = null;	
	/// <summary>
	/// Creates a GameObject with this component on first access, so any static method that touches
	/// instance (Log, CheckPlatformIsOK) can spawn the manager.
	/// </summary>
	public static CollectInfoManager instance
	{
		get
		{
			if(m_pIns == null)
			{
				GameObject obj = new GameObject("CollectInfoManager");
				
				m_pIns = obj.AddComponent<CollectInfoManager>();
			}
			return m_pIns;
		}
	}

	/// <summary>
	/// Keeps one manager alive across scene loads: a second copy destroys its own GameObject, while
	/// the first registers itself and survives loading.
	/// </summary>
	void Awake()
	{
		if(m_pIns != null)
		{
			if(m_pIns != this)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		else
		{
			m_pIns = this;
			DontDestroyOnLoad(this);
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps one handler per event and stops
	/// billing callbacks from reaching a disabled manager.
	/// </summary>
	void OnEnable(){
		PGIAPManager.OnBillingStart += BuyStart;
		PGIAPManager.OnBillingFinished += BuyFinished;
	}
	
	void OnDisable(){
		PGIAPManager.OnBillingStart -= BuyStart;
		PGIAPManager.OnBillingFinished -= BuyFinished;
	}

	void Start () {
		InitTalkingData();

	}
	
	void Update () {
		if( !CheckPlatformIsOK() ){
			return;
		}
	}

	/// <summary>
	/// Draws the box only while TipBar_Show holds; after 30 seconds the timer resets and the flag
	/// stays false, so the box never returns.
	/// </summary>
	void OnGUI(){
		if( TipBar_Show ){
			currentShowTime += Time.deltaTime;
			if( currentShowTime > 30.0f ){
				TipBar_Show = false;
				currentShowTime = 0.0f;
				return;
			}
			// Open TipBar
			if( !CollectInfoManager.instance.enableTalkingData ){
				GUI.Box( new Rect(10.0f, TipBar_YPos + TipBar_YDelta, 200.0f, 25.0f), "TalkingData is Close!!!" );
			}
		}
		
	}

	/// <summary>
	/// Starts the SDK session with the app id and the channel from CallJavaManager, then registers
	/// an anonymous account keyed by the device id; any exception is logged and swallowed so
	/// startup continues.
	/// </summary>
	void InitTalkingData(){
		if( !CheckPlatformIsOK() ){
			return;
		}
		string appId = string.Empty;
		appId = "YOUR_TALKINGDATA_APP_ID";
		try
		{
			TalkingDataGA.OnStart( appId , CallJavaManager.Instance.GetTDAppChannel());
			TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
			account.SetAccountType(AccountType.ANONYMOUS);
		}
		catch(Exception ex)
		{
			Debug.LogError(ex != null?ex.Message:"<null>");
		}
	}

	/// <summary>
	/// Pausing ends the SDK session and resuming runs InitTalkingData again, so a new session
	/// begins after each return to the foreground.
	/// </summary>
	void OnApplicationPause(bool pause){
		if( !CheckPlatformIsOK() ){
			return;
		}
		if (pause)
		{
			TalkingDataGA.OnEnd();
		}
		else
		{
			InitTalkingData();
		}
	}
	
	void OnApplicationQuit()
	{
		if (!CheckPlatformIsOK()) { return; }
		TalkingDataGA.OnEnd();
	}
	
	#region Collect Infos APIs
	/// <summary>
	/// Joins the elements with semicolons for log output; null gives an empty string, and {"3","5"}
	/// gives "3;5".
	/// </summary>
	public static string StringArray2String( string[] strs ){
		string result = string.Empty;
		if( strs != null ){
			result = result + string.Join(";", strs );
		}
		return result;
	}
	
	/// <summary>
	/// Touches instance, so logging can create the manager object if it does not exist yet.
	/// </summary>
	public static void Log( string logInfo ){
		if( instance.enableLog ){
			Debug.Log("CollectInfoManager>>>" + logInfo );
		}
	}

	//记录关卡开始状态
	public static void LevelStart(params string[] strs ){
		// Needs at least one element; strs[0] is the mission id and any extra elements only appear
		// in the log.
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("LevelStart:" + StringArray2String(strs));
		// The log comes before this check so calls are visible in the editor; TDGAMission is
		// called directly, not through onEvent, so it needs its own platform check.
		if( !CheckPlatformIsOK() ){
			return;
		}
		TDGAMission.OnBegin(strs[0]);
		
	}
	
	//记录注册成功
	public static void RegistSuccess(params string[] strs ){
		// Needs two elements: strs[0] is sent as UserName and strs[1] as UserId; the platform
		// check happens inside onEvent.
		if(!CheckPlatAndStr( strs, 2 )) { return; }
		Log("RegisteredUser:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("UserName", strs[0]);
		dictionary.Add("UserId", strs[1]);
		onEvent("RegisteredUser", dictionary);
	}
	
	//记录Player_Level
	public static void Player_Level( string level ){
		Log("Player_Level:" + level);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Concatenating with string.Empty turns a null argument into an empty string, so the
		// attribute value is never null; the single-argument methods below use the same pattern.
		dictionary.Add("PlayerLevel", string.Empty + level);
		onEvent("Player_Level", dictionary);
	}
	
	//记录GetZoneRewards
	public static void GetZoneRewardsSuccess( string awardId ){
		Log("ZoneRewards:" + awardId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("ZoneRewardId", string.Empty + awardId);
		onEvent("ZoneRewards", dictionary);
	}
	
	//记录关卡完成
	public static void LevelComplete(params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("LevelComplete:" + StringArray2String(strs));
		if( !CheckPlatformIsOK() ){
			return;
		}
		TDGAMission.OnCompleted(strs[0]);
	}
	
	//记录关卡失败
	public static void LevelFailed(params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("LevelFailed:" + StringArray2String(strs));
		if( !CheckPlatformIsOK() ){
			return;
		}
		// The failure reason is sent as an empty string.
		TDGAMission.OnFailed(strs[0], string.Empty);
	}
		
	// 记录WorldBOSS通关收集，
	public static void WorldBossGetGold( string levelID , int stage ){
		Log("WorldBossGetGold:" + levelID + " stage:" + stage );
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// The stage is appended after a fixed "0", so stage 3 gives "WorldBOSSGold_03" and stage
		// 12 gives "WorldBOSSGold_012".
		dictionary.Add("stage", "WorldBOSSGold_0" + stage);
		// The level id is part of the event name, so each level is reported as a separate event.
		onEvent("WorldBossGetGold_" + levelID, dictionary);
	}
	
	//记录BuyPart
	public static void Shop_BuyPartSuccess( string partName ){
		Log("BuyPart:" + partName);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("PartWeaponHeroName", string.Empty + partName);
		onEvent("BuyPart", dictionary);
	}
	
	//记录BuyWeapon
	public static void Shop_BuyWeaponSuccess( string partName ){
		Log("BuyWeapon:" + partName);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("WeaponName", string.Empty + partName);
		onEvent("BuyWeapon", dictionary);
	}
	
	//记录Shop_BuyGold
	public static void Shop_BuyGoldSuccess( string goldId ){
		Log("BuyGold:" + goldId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("goldId", string.Empty + goldId);
		onEvent("BuyGold", dictionary);
	}
	
	//记录PopupGift
	public static void PopupGift( string giftId ){
		Log("PopupGift:" + giftId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("giftId", string.Empty + giftId);
		onEvent("PopupGift", dictionary);
	}

	//记录 Slot_SlotComplete
	public static void Slot_SlotComplete( string slotCount ){
		Log("SlotComplete:" + slotCount);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("SlotCount", string.Empty + slotCount);
		onEvent("SlotComplete", dictionary);
	}

	//记录 Slot_FreeSlotComplete
	public static void Slot_FreeSlotComplete( string slotCount ){
		Log("FreeSlotComplete:" + slotCount);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("SlotCount", string.Empty + slotCount);
		onEvent("FreeSlotComplete", dictionary);
	}

	public static void GetDailyAwardSuccess( string awardId ){
		Log("GetDailyAward:" + awardId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("DailyAwardId", string.Empty + awardId);
		onEvent("GetDailyAward", dictionary);
	}

	public static void GetBronzeAwardSuccess( string awardId ){
		Log("GetBronzeAward:" + awardId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("BronzeAwardId", string.Empty + awardId);
		onEvent("GetBronzeAward", dictionary);
	} 

	public static void GetSilverAwardSuccess( string awardId ){
		Log("GetSilverAward:" + awardId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("SilverAwardId", string.Empty + awardId);
		onEvent("GetSilverAward", dictionary);
	} 

	public static void DailySuccess( string dailyId ){
		Log("DailySuccess:" + dailyId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("FinishDailyId", string.Empty + dailyId);
		onEvent("DailySuccess", dictionary);
	}

	public static void AchievementSuccess( string achievementId ){
		Log("AchievementSuccess:" + achievementId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("FinishAchievementId", string.Empty + achievementId);
		onEvent("AchievementSuccess", dictionary);
	}

	public static void RankGlorySuccess( string dailyId ){
		Log("RankGlorySuccess:" + dailyId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("FinishDailyId", string.Empty + dailyId);
		onEvent("RankGlorySuccess", dictionary);
	}

	public static void RankAchievementSuccess( string achievementId ){
		Log("RankAchievementSuccess:" + achievementId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("FinishAchievementId", string.Empty + achievementId);
		onEvent("RankAchievementSuccess", dictionary);
	}
	
	public static void GetWeaponSuccess(params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("UnlockWeaponSuccess:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("WeaponName", strs[0]);
		onEvent("UnlockWeaponSuccess", dictionary);
	}
	
	public static void GetRoleSuccess(params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("UnlockRoleSuccess:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("RoleName", strs[0]);
		onEvent("UnlockRoleSuccess", dictionary);
	}
	
	public static void WeaponUpgradeSuccess(params string[] strs ){
		if(!CheckPlatAndStr( strs, 2 )) { return; }
		Log("WeaponUpgradeSuccess:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("WeaponName", strs[0]);
		dictionary.Add("WeaponLevel", strs[1]);
		onEvent("WeaponUpgradeSuccess", dictionary);
	}
	
	public static void RoleUpgradeSuccess(params string[] strs ){
		if(!CheckPlatAndStr( strs, 2 )) { return; }
		Log("RoleUpgradeSuccess:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("RoleName", strs[0]);
		dictionary.Add("RoleLevel", strs[1]);
		onEvent("RoleUpgradeSuccess", dictionary);
	}
	
	public static void WeaponStarSuccess(params string[] strs ){
		if(!CheckPlatAndStr( strs, 2 )) { return; }
		Log("WeaponStarSuccess:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("WeaponName", strs[0]);
		dictionary.Add("WeaponStar", strs[1]);
		onEvent("WeaponUpstarSuccess", dictionary);
	}
	
	public static void RoleStarSuccess(params string[] strs ){
		if(!CheckPlatAndStr( strs, 2 )) { return; }
		Log("RoleUpstarSuccess:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("RoleName", strs[0]);
		dictionary.Add("RoleStar", strs[1]);
		onEvent("RoleUpstarSuccess", dictionary);
	}
	
	public static void CollectUnlockWeapon(params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("CollectUnlockWeapon:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("WeaponName", strs[0]);
		onEvent("CollectUnlockWeapon", dictionary);
	}
	
	public static void CollectUnlockRole(params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("CollectUnlockRole:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("RoleName", strs[0]);
		onEvent("CollectUnlockRole", dictionary);
	}
	
	public static void GetWeaponPart(params string[] strs ){
		if(!CheckPlatAndStr( strs, 2 )) { return; }
		Log("GetWeaponPart:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("WeaponName", strs[0]);
		dictionary.Add("WeaponPartId", strs[1]);
		onEvent("GetWeaponPart", dictionary);
	}
	
	public static void GetRoleDNA(params string[] strs ){
		// Needs three elements: role name, DNA id and DNA count, in that order.
		if(!CheckPlatAndStr( strs, 3 )) { return; }
		Log("GetRoleDNA:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("RoleName", strs[0]);
		dictionary.Add("RoleDNAId", strs[1]);
		dictionary.Add("RoleDNACount", strs[2]);
		onEvent("GetRoleDNA", dictionary);
	}
	
	public static void UseRedeemCode( string awardId ){
		Log("UseRedeemCode:" + awardId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Id", string.Empty + awardId);
		onEvent("UseRedeemCode", dictionary);
	}
	
	public static void ClickActiveWeb( string awardId ){
		Log("ClickActiveWeb:" + awardId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Id", string.Empty + awardId);
		onEvent("ClickActiveWeb", dictionary);
	}
	
	public static void GetkMail( string awardId ){
		Log("GetkMail:" + awardId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Id", string.Empty + awardId);
		onEvent("GetkMail", dictionary);
	}
	
	/// <summary>
	/// With isOnce set, a PlayerPrefs flag named "OrdinaryEvent" plus the id lets the event through
	/// only the first time on this device, across restarts. The flag is written before onEvent runs
	/// its platform check. The event carries only the device attributes.
	/// </summary>
	public static void OrdinaryEvent( string eventId  , bool isOnce = false ){
		if( isOnce ){
			if( PlayerPrefs.GetInt("OrdinaryEvent" + eventId ,-1) == -1 ){
				PlayerPrefs.SetInt("OrdinaryEvent" + eventId,1);
			}else{
				return;
			}
		}
		Log(eventId);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		onEvent(eventId, dictionary);
	}
		
	#region Click_GiftIAP
	/// <summary>
	/// Shared body of the Click_GiftIAP_* wrappers, which differ only in the event id; strs[0] is
	/// sent as the gift name.
	/// </summary>
	private static void Click_GiftIAP_Base(string eventId , params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log( eventId + ":" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("GiftName", strs[0]);
		onEvent(eventId, dictionary);
	}

	public static void Click_GiftIAP_LevelMain( params string[] strs ){
		// This entry point reports under the event id "Click_Show".
		Click_GiftIAP_Base( "Click_Show", strs);
	}
	public static void Click_GiftIAP_RoleWeapon( params string[] strs ){
		Click_GiftIAP_Base( "Click_RoleWeapon", strs);
	}
	public static void Click_GiftIAP_TeamWeapon( params string[] strs ){
		Click_GiftIAP_Base( "Click_TeamWeapon", strs);
	}
	public static void Click_GiftIAP_TeamRole( params string[] strs ){
		Click_GiftIAP_Base( "Click_TeamRole", strs);
	}
	public static void Click_GiftIAP_BattleRole( params string[] strs ){
		Click_GiftIAP_Base( "Click_BattleRole", strs);
	}
	#endregion
		
	// 记录Click_GiftIAP
	public static void Click_GiftIAP( params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("Click_GiftIAP:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("GiftName", strs[0]);
		onEvent("Click_GiftIAP", dictionary);
	}
	
	// 记录Finish_GiftIAP
	public static void Finish_GiftIAP( params string[] strs ){
		if(!CheckPlatAndStr( strs, 1 )) { return; }
		Log("Finish_GiftIAP:" + StringArray2String(strs));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("GiftName", strs[0]);
		onEvent("Finish_GiftIAP", dictionary);
	}
	
	//////////////////////////////////////////////////////////////////////////
	//Private
	private static bool CheckPlatAndStr( string[] strs, int Length = 0 ){
		
		// Checks only the array, not the platform: false for null or for fewer than Length
		// elements; the default Length of 0 accepts any non-null array, including an empty one.
		if( strs == null || strs.Length < Length ){
			return false;
		}
		
		return true;
	}	
	
// For Pay
	public void BuyStart( BuyData _item ){
		// Handler for PGIAPManager.OnBillingStart. It reports Click_RMB_IAP through onEvent, then
		// creates the order id before the platform check so BuyFinished always has one to report.
		Log("BuyStart:" + _item.ToString() );
		
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("ItemName", _item.Name );
		dictionary.Add("Price",    _item.Price.ToString());
		onEvent("Click_RMB_IAP", dictionary);
		
		OrderID = CreateOrderID();
		if (!CheckPlatformIsOK()) { return; }
		
		// Charge request in CNY with 0 virtual currency; the payment type is the billing manager's
		// MobileType as text, and OrderID links this request to the later OnChargeSuccess.
		TDGAVirtualCurrency.OnChargeRequest(
			OrderID,
			_item.Name, 
			_item.Price, 
			"CNY", 
			0, 
			PGIAPManager.sharedInstance.MobileType.ToString()
			);
	}
	/// <summary>
	/// Builds a 14-digit local timestamp, an underscore and a random number; Random.Range with int
	/// bounds excludes the upper bound, so the suffix runs from 100 to 999999.
	/// </summary>
	public string CreateOrderID(){
		string result = string.Empty;
		result = result + System.DateTime.Now.ToString("yyyyMMddHHmmss")  + "_" + UnityEngine.Random.Range(100, 1000000);
		return result;		
	}
	
	/// <summary>
	/// Reached from BuyFinished when success is false; ret is sent as FailCode.
	/// </summary>
	public void BuyFailed( BuyData _item , string ret ){
			Log("BuyFailed:" + _item.ToString() );
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("ItemName", _item.Name );
			dictionary.Add("Price",    _item.Price.ToString());
			dictionary.Add("FailCode", ret );
			onEvent("Failed_RMB_IAP", dictionary);
    }
		
	public void BuyFinished( BuyData _item , bool success , string code ){
			// Handler for PGIAPManager.OnBillingFinished; a failed purchase stops after BuyFailed
			// and sends no charge success.
			if( !success ){
				BuyFailed( _item , code );
				return;
			}
			// A PlayerPrefs flag makes UniquePayingUser fire only on the first successful purchase
			// on this device.
			if( PlayerPrefs.GetInt("UniquePayingUser", -1) == -1 )
			{
				PlayerPrefs.SetInt("UniquePayingUser", 1);
				Log("UniquePayingUser:");
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("IAP","Test");
				onEvent("UniquePayingUser", dictionary);
			}
			Dictionary<string, string> dictionary1 = new Dictionary<string, string>();
			dictionary1.Add("ItemName", _item.Name );
			dictionary1.Add("Price",    _item.Price.ToString());
			onEvent("Finish_RMB_IAP", dictionary1);
		
			if (!CheckPlatformIsOK()) { return; }
			
            // Reports the id stored by the latest BuyStart, so BuyStart must run before
            // BuyFinished for the two SDK records to match.
            TDGAVirtualCurrency.OnChargeSuccess(OrderID);
	}
	#endregion
	#region Librart
	/// <summary>
	/// Sends an event with the device type, model and identifier added to its attributes.
	/// </summary>
    /// <param name="eventId">Event identifier.</param>
    /// <param name="attributes">Attributes.</param>
    public static void onEvent(string eventId, Dictionary<string, string> attributes){
		// A null or empty id, or null attributes, drops the event silently.
		if (string.IsNullOrEmpty(eventId) || attributes == null) return;
		// Adds to the caller's dictionary, so attributes must not already hold DeviceType,
		// DeviceModel or DeviceID, and the same dictionary cannot be passed twice, because
		// Dictionary.Add throws on a duplicate key.
		attributes.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		attributes.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		attributes.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
	
		// Logging happens before the platform check, so events show up in the log even where
		// nothing is sent.
		Log("onEvent:" + eventId + ", attributes:" + attributes);
    	if( !CheckPlatformIsOK() ){
			return;
		}
		TalkingDataGA.OnEvent(eventId, attributes );
		
		
    }
	
	/// <summary>
	/// True only when enableTalkingData is set and the app runs on Android; in the editor and on
	/// every other platform all SDK calls are skipped.
	/// </summary>
	public static bool CheckPlatformIsOK(){
		if( !instance.enableTalkingData ){
			return false;
		}	
		
		if( Application.platform == RuntimePlatform.Android ){
			return true;
		}
		return false;
	}
	#endregion

}
