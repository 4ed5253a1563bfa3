/*
 * Drives the main screen: LevelMainUIController toggles per-feature prompt markers, shows one-time
 * popups on enable, and refreshes when two broadcast messages arrive. LevelMainGiftShow picks and
 * renders one recommended gift, and IOSBuyButton switches between platform-specific buy visuals.
 * The controller's OnEnable and OnDisable add and release the same two listeners. The gift panel
 * keeps its coroutine in a field so it can be stopped when the panel is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Broadcast;
using Dict = System.Collections.Generic.Dictionary<string, object>;
using UnityEngine;

public class IOSBuyButton : MonoBehaviour
{
  public GameObject ios;
  public GameObject android;

  /// <summary>
  /// On iOS with a non-empty iosText, the ios child is shown and its first UILabel gets the text.
  /// In every other case, including iOS with an empty iosText, the android child is shown and all
  /// of its labels get androidText. The returned object is the one left active.
  /// </summary>
  public GameObject Show (string iosText, string androidText) {
    if (
      PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS &&
      !string.IsNullOrEmpty (iosText)
    ) {
      ios.SetActive (true);
      android.SetActive (false);

			UILabel label = ios.GetComponentInChildren<UILabel> ();
			if (label != null) {
				label.text = iosText;
			}
			return ios;
    }

    ios.SetActive (false);
    android.SetActive (true);

		UILabel[] labels = android.GetComponentsInChildren<UILabel> ();
		if (labels != null) {
			foreach (var label in labels) {
				label.text = androidText;
			}
		}
    return android;
  }
}

public class LevelMainGiftShow : MonoBehaviour
{
	public Transform heroRoot;
	public Transform weaponRoot;
	public UILabel heroName;
	public UILabel weaponName;
	public Transform infoStar;
	public Transform infoStarBg;
	public Transform infoIsNew;
	public Transform attributeRestraint;

	IEnumerator curr; 
	GiftData mCurShowGift;
	
	void OnEnable ()
	{
		weaponRoot.DestroyAllChild ();
		heroRoot.DestroyAllChild ();
		infoIsNew.SetChildActive (string.Empty);
		// The enumerator is kept in curr so OnDisable can stop this exact run. Both roots are
		// cleared first so nothing from an earlier showing stays while the delayed pick runs.
		curr = RefreshRecommendShow (0.6f);
		StartCoroutine (curr);
	}

	IEnumerator RefreshRecommendShow (float delayTime = 0.6f)
	{
		yield return new WaitForSeconds (delayTime);
		if (!gameObject.activeInHierarchy) {
			yield return null;
		}

		// CurrLevel up to 1, 2 and 3 always show fixed gift rows. From 4 up, a random roll gives
		// the gift controller's pick for v below 0.8, weapon id 59 for 0.8 up to 0.9, and weapon
		// id 38 above that, because the CurrLevel >= 2 test always holds in this branch.
		if (GameRunningData.Instance.CurrLevel <= 1) {
			mCurShowGift = DataManager.GiftDatas.GetObject (5);
		} else if (GameRunningData.Instance.CurrLevel == 2) {
			mCurShowGift = DataManager.GiftDatas.GetObject (9);
		} else if (GameRunningData.Instance.CurrLevel == 3) {
			mCurShowGift = DataManager.GiftDatas.GetObject (11);
		} else {
			var v = UnityEngine.Random.value;
			if (v < 0.8f) {
				mCurShowGift = GiftControler.Instance.ShowAllGift ();
			} else if (GameRunningData.Instance.CurrLevel >= 2 && v < 0.9f) {
				mCurShowGift = new GiftData ();
				mCurShowGift.Type = GiftType.ReinforceWeapon;
				mCurShowGift.Gift1ExtraData = 59;
			} else {
				mCurShowGift = new GiftData ();
				mCurShowGift.Type = GiftType.ReinforceWeapon;
				mCurShowGift.Gift1ExtraData = 38;
			}
		}

		// Only hero and weapon gift types are drawn; any other type changes nothing on screen.
		if (mCurShowGift.Type == (int)GiftData.Gift_TYPE.HERO_GIFT) {
			weaponRoot.parent.gameObject.SetActive (false);
			heroRoot.parent.gameObject.SetActive (true);

			HeroData curData = DataManager.GetBaseHeroData (mCurShowGift.Gift1ExtraData);
			Util.ShowHero (curData, curData.FavoriteWeaponID, heroRoot, true);
			heroName.text = curData.Name;
			weaponName.text = string.Empty;
			infoIsNew.SetChildActive (mCurShowGift.Gift1ExtraData.ToString());
			infoStarBg.SetChildActiveForStar (curData.MaxStar);
			// The filled stars come from the current max star id, reduced to a level by
			// Util.GetLevel, and are drawn over a background row sized by MaxStar.
			int curMaxStarId = Util.GetLevel (Util.GetCurMaxStarID (false, curData.Id));
			infoStar.SetChildActiveForStar (curMaxStarId);
			attributeRestraint.SetChildActive (string.Empty);
		} else if (mCurShowGift.Type == GiftType.ReinforceWeapon ||
      mCurShowGift.Type == (int)GiftData.Gift_TYPE.WEAPON_GIFT) {
			weaponRoot.parent.gameObject.SetActive (true);
			heroRoot.parent.gameObject.SetActive (false);

			WeaponData curWeaponData = DataManager.GetBaseWeaponData (mCurShowGift.Gift1ExtraData);
			// The icon is borrowed from the pool, replaces whatever sits under weaponRoot, and is
			// reset to local origin and unit scale before the Weapon component fills it.
			GameObject prefab = PoolManager.Instance.BorrowResource(curWeaponData.IconPrefab);
			Transform transform = prefab.transform;
			weaponRoot.DestroyAllChild ();
			weaponRoot.AttachChild (transform, true);
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.GetComponent<Weapon> ().updateUI (curWeaponData);
			UI2DSprite[] sprites = transform.GetComponentsInChildren<UI2DSprite> ();
			foreach (UI2DSprite sprite in sprites) {
				sprite.depth = sprite.depth + 3;
			}
			weaponName.text = curWeaponData.Name;
			heroName.text = string.Empty;
			infoIsNew.SetChildActive (mCurShowGift.Gift1ExtraData.ToString());
			infoStarBg.SetChildActiveForStar (curWeaponData.MaxStar);
			int curMaxStarId = Util.GetLevel (Util.GetCurMaxStarID (true, curWeaponData.Id));
			infoStar.SetChildActiveForStar (curMaxStarId);
			attributeRestraint.SetChildActive (curWeaponData.AttackType.ToString());
		}
	}
	
	/// <summary>
	/// Does nothing until the coroutine has picked a gift. The two weapon ids set in
	/// RefreshRecommendShow open the slot panel (59) or the shop (38) instead of a dialog. Every
	/// other gift opens the gift dialog, whose close callback re-picks with no delay, and the click
	/// is logged with the gift's TalkingDataID.
	/// </summary>
	public void Invoke_OpenShowGift () {
    if (mCurShowGift == null) {
      return;
    }

		if (mCurShowGift.Type == GiftType.ReinforceWeapon) {
			if (mCurShowGift.Gift1ExtraData == 59) {
				HudManager.Instance.OpenHud (HudType.PanelSlot, true, HudType.Level_PanelMain);
				return;
			} else if (mCurShowGift.Gift1ExtraData == 38) {
				GameUIControler.m_pIns.InvokeOpenShopFragment ();
				return;
			}
		}

		GiftControler.Instance.ShowGiftDialog (mCurShowGift, () => {
			curr = RefreshRecommendShow (0f);
			StartCoroutine (curr);
		});
		CollectInfoManager.Click_GiftIAP_LevelMain (new string[]{mCurShowGift.TalkingDataID});
	}

	void OnDisable () {
		if (curr != null) {
			StopCoroutine (curr);
		}
	}
}

public class LevelMainUIController : BaseWin
{
	public GameObject m_WeaponPrompt;
	public GameObject m_PartnerPrompt;
	public GameObject m_HeroPrompt;
	public GameObject m_WeaponPrompt_Star;
	public GameObject m_PartnerPrompt_Star;
	public GameObject m_HeroPrompt_Star;
	public GameObject m_RankPromot;
	public GameObject m_MailPromot;
	public GameObject m_HuoDong;
	public GameObject m_BigWheel;
	public GameObject m_Mail;
	public GameObject m_MedalPrompt;
	public GameObject m_GiftPrompt;
	public GameObject m_DailyPrompt;
	public GameObject m_SlotPrompt;
	public GameObject m_EndlessPrompt;
	public UILabel m_wheelPrompt;
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		GameUIControler.SetTitle (string.Empty);
		
		// These handlers are released in OnDisable with the same keys; the two must stay paired so
		// repeated enables do not stack listeners.
		BroadcastMsg.Instance.AddListener (MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString (), RefreshSystemPrompt);
		BroadcastMsg.Instance.AddListener (MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString (), RefreshButton);
		RefreshSystemPrompt ();
		
		// CurrLevel 0, CurrLevel 2, or an open guide step get no popups. Otherwise, from level 3
		// up, the daily award under key 0 is offered first, and when it is, the method returns so
		// the opening gift is not shown on this enable. Both flags live on GameUIControler, so
		// each popup shows at most once while they stay set.
		if (GameRunningData.Instance.CurrLevel == 0) {
		} else if (GameRunningData.Instance.CurrLevel == 2 ||
        (
          HudManager.Instance.GetOpenHud (HudType.PanelGuide) != null &&
          (HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null
        )
    ) {
		} else {
			if (!GameUIControler.m_pIns.dailyAwardsIsShow && GameRunningData.Instance.CurrLevel >= 3) {
				bool hasReceived = false;
				Dictionary<int, bool> dicReceived =
          GameRunningData.Load<Dictionary<int, bool>> (Pref_Key.DailyAward_HasReceived.ToString ());
				if (dicReceived == null) {
					dicReceived = new Dictionary<int, bool> ();
				}
				// A missing entry counts as not received, since the failed lookup leaves
				// hasReceived false.
				if (!dicReceived.TryGetValue (0, out hasReceived)) {
					dicReceived [0] = hasReceived;
				}
				if (!hasReceived) {
					int award = 0;
					DailyAwardsControler.Instance.getDaily (award);
					GameUIControler.m_pIns.dailyAwardsIsShow = true;
					return;
				}
			}
			if (!GameUIControler.m_pIns.mainGiftIsShow && PGIAPManager.sharedInstance.ShowOpenGift == 1) {
				GiftControler.Instance.ShowGiftWhenOpen ();
				GameUIControler.m_pIns.mainGiftIsShow = true;
			}
		}
	}
	
	public override void OnDisable ()
	{
		base.OnDisable ();
		BroadcastMsg.Instance.ReleaseListener (MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString (), RefreshSystemPrompt);
		BroadcastMsg.Instance.ReleaseListener (MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString (), RefreshButton);
	}

	public override void Init ()
	{
		base.Init ();

		RefreshButton ();
	}

	void RefreshButton () {
		// On iOS the activity, mail and wheel buttons all follow ActiveDeclaration; elsewhere only
		// the activity button does. The push switch is sent as 1 or 0.
		if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) {
			m_HuoDong.SetActive (PGIAPManager.sharedInstance.ActiveDeclaration == 1);
			m_Mail.SetActive (PGIAPManager.sharedInstance.ActiveDeclaration == 1);
			m_BigWheel.SetActive (PGIAPManager.sharedInstance.ActiveDeclaration == 1);
    } else {
			m_HuoDong.SetActive(PGIAPManager.sharedInstance.ActiveDeclaration == 1);
		}
		CallJavaManager.Instance.SetPushSwitch (SpecificFunction.Instance.getSpecificFunction (QYSpecificFunction.Push) ? 1 : 0);
	}

	public void RefreshSystemPrompt ()
	{
		// For weapon, partner and hero alike, the star prompt wins over the level prompt, so at
		// most one of each pair is shown.
		if (WeaponControler.Instance.GetEquipedPrompt_Star ()) {
			m_WeaponPrompt_Star.SetActive (true);
			m_WeaponPrompt.SetActive (false);
    } else {
			m_WeaponPrompt_Star.SetActive (false);
			m_WeaponPrompt.SetActive (WeaponControler.Instance.GetEquipedPrompt_Level ());
		}
		
		if (HeroControler.Instance.GetPrompt_Star ((int)CharacterType.HuoBan)) {
			m_PartnerPrompt_Star.SetActive (true);
			m_PartnerPrompt.SetActive (false);
    } else {
      m_PartnerPrompt_Star.SetActive (false);
      m_PartnerPrompt.SetActive (HeroControler.Instance.GetPrompt_Level ((int)CharacterType.HuoBan));
    }

    if (HeroControler.Instance.GetPrompt_Star ((int)CharacterType.ZhuJue)) {
			m_HeroPrompt_Star.SetActive(true);
			m_HeroPrompt.SetActive(false);
    } else {
      m_HeroPrompt_Star.SetActive (false);
      m_HeroPrompt.SetActive (HeroControler.Instance.GetPrompt_Level ((int)CharacterType.ZhuJue));
    }
		
    m_RankPromot.SetActive (false);

    // lockFlag is read from the HudButton on the prompt's parent, so the prompt must sit directly
    // under that button; while endless mode is locked, the prompt stays hidden.
    if (!m_EndlessPrompt.transform.parent.GetComponent<HudButton> ().lockFlag) { 
      m_EndlessPrompt.SetActive(GameRunningData.GetTJLTypeCount(8) > 0);
    } else {
      m_EndlessPrompt.SetActive(false);
    }

    int count = 0;
    List<MailBean> mailbeanlist = JsonUtil.GetMailBean(ServerLogic.Instance.serviceMailData);
    foreach(MailBean mb in mailbeanlist) {
      // Read state is stored per mail under MailIsCheck followed by the EmailID; a mail without
      // that key counts as unread.
      bool isCheck = GameRunningData.LoadData(Pref_Key.MailIsCheck.ToString() + mb.EmailID, false);
      if (!isCheck) {
        count ++;
      }
    }
    m_MailPromot.SetActive(count > 0);

    int wheelCount = GameRunningData.LoadData (Pref_Key.BigWheelTimes.ToString(), 0);
    int wheelLot = GameRunningData.LoadData (Pref_Key.BigWheelLottery.ToString(), 1);
    bool bShow = wheelCount > 0 && wheelLot > 0;
    m_wheelPrompt.gameObject.SetActive(bShow);
    // Visibility needs both a positive count and a positive lottery value (1 when unsaved), while
    // the text is formatted with the remaining count and the fixed 5.
    m_wheelPrompt.text = string.Format (GlobalText.LevelText, wheelCount, 5);

    if (Util.CanBuy (0, SlotControler.TenSlotGem) && !m_SlotPrompt.transform.parent.GetComponent<HudButton> ().lockFlag) {
      m_SlotPrompt.SetActive(true);
    } else {
      m_SlotPrompt.SetActive(false);
    }

    List<AchievementData> achiveVars = new List<AchievementData>();
    foreach(AchievementData data in MedalControler.GetAllAchievementDataShouldShow())
    {
      // Only entries whose Progress is -100 are counted, for achievements and dailies alike; the
      // medal prompt shows when either list has one.
      if (data.Progress == -100) 
      {
        achiveVars.Add(data);
      }
    }
    int achiveCount = achiveVars.Count;
    
    //每日活动提示
    List<AchievementData> m_allAchievementData = new List<AchievementData>();
    foreach(AchievementData data in MedalControler.GetAllDailyDataShouldShow())
    {
      if (data.Progress == -100) 
      {
        m_allAchievementData.Add(data);
      }
    }
    int dailyCount = m_allAchievementData.Count;

    m_MedalPrompt.SetActive(achiveCount + dailyCount > 0);

    m_GiftPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);

    bool canReceive = false;
    // Checks award indices 0 through 4 and stops at the first one that can be received.
    for (int i = 0; i < 5; i++)
    {
      if (DailyAwardsUIControler.CanReceive(i))
      {
        canReceive = true;
        break;
      }
    }
    m_DailyPrompt.gameObject.SetActive(canReceive);
  }
	
	public void OpenMain ()
	{
		HudManager.Instance.CloseHud (HudType.PanelWeapon, true);
		HudManager.Instance.CloseHud (HudType.PanelHero, true);
	}
	
	public void InvokeOpenWeapon ()
	{
		GameUIControler.m_pIns.InvokeOpenWeapon ();
	}
	
	public void InvokeOpenToHero ()
	{
		GameUIControler.m_pIns.InvokeOpenToHero ();
	}
	
	public void InvokeOpenToPartner ()
	{
		GameUIControler.m_pIns.InvokeOpenToPartner ();
	}
	
	public void InvokeOpenShopBuy ()
	{
		GameUIControler.m_pIns.InvokeOpenShopWeapon ();
	}

	public override void CloseOwn () {
	}

	/// <summary>
	/// Adds TJLScore ids i*100+1 to i*100+3 for i from 10001 to 10015 (for example 1000101 to
	/// 1000103). It then adds three-true score entries for each normal stage after CurrLevel up to
	/// 29 and each hard stage after CurrLevel_Hard up to 2000129, sets both current levels to those
	/// maxima, and saves. For example, CurrLevel 5 adds stages 6 to 29.
	/// </summary>
	public void OpenAllLevel () {
		for (int i = 10001; i < 10016; i++) {
			GameRunningData.Instance.TJLScore.Add (i * 100 + 1);
			GameRunningData.Instance.TJLScore.Add (i * 100 + 2);
			GameRunningData.Instance.TJLScore.Add (i * 100 + 3);
		}

		for (int i = GameRunningData.Instance.CurrLevel + 1; i < 30; i++)
		{
			GameRunningData.Instance.LevelScore.Add (i, new bool[] {true, true, true});
		}

		for (int i = GameRunningData.Instance.CurrLevel_Hard + 1; i < 2000130; i++) {
			GameRunningData.Instance.LevelScore.Add (i, new bool[]{true, true, true});
		}

		GameRunningData.Instance.CurrLevel = 29;
		GameRunningData.Instance.CurrLevel_Hard = 2000129;
		GameRunningData.Save();
	}
}
