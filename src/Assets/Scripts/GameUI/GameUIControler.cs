/*
 * Drives the main menu screen. On load it caps the frame rate, runs the daily reset, then shows
 * one of these: a first-run gift, a tutorial guide, an unlock dialog, or the panel the last played
 * level belongs to. It then fetches any server data not yet cached. While enabled it listens on
 * BroadcastMsg to refresh the currency, fighting power, level, experience and VIP widgets, and it
 * toggles the back object as the level main panel opens and closes. Button handlers open hero,
 * partner, weapon and shop panels through HudManager behind a shared 0.7 second debounce. CloseOwn
 * pops the top HUD and re-checks guides once the main panel is back on top.
 */
using UnityEngine;
using Broadcast;
using System.Collections.Generic;

public class GameUIControler : BaseWin {
    /// <summary>
    /// Set in Awake to the latest instance; SetTitle and the button debounce checks read and write
    /// through it rather than through this.
    /// </summary>
    public static GameUIControler m_pIns;
    public PriceIcon m_Price;
    public UILabel playerName;
    public Transform heroIconRoot;
    public UILabel m_Day;
    public UILabel m_Fighting;
    public UISlider experienceBar;
    public UILabel experienceText;
    public UILabel playerLevel;
    public Transform VipBtn;
    public GameObject back;
    /// <summary>
    /// True once Start has opened a guide, the first-run gift or an unlock dialog; while true, the
    /// later steps of Start are skipped so only one prompt opens.
    /// </summary>
    public bool guideFlag = false;
    /// <summary>
    /// Player level seen by the last Player_LevelGuide call; CloseOwn compares it with the saved
    /// level to retry guides after a level-up.
    /// </summary>
    private int guideLastLevel = 0;

    public Dictionary<int, LevelData> streetActive = new Dictionary<int, LevelData>();

    public bool mainGiftIsShow = false;
    public bool dailyAwardsIsShow = false;
    public bool weaponGiftIsShow = false;
    public bool mShowHeroGift = false;
    public bool mShowPartnerGift = false;

    /// <summary>
    /// Realtime of the last accepted HUD button press, shared by all debounced buttons, so a tap on
    /// one blocks the others for 0.7 seconds.
    /// </summary>
    public float hudButtonTime = 0;
    /// <summary>
    /// Stays false while Escape is held, so one continuous press calls exit at most once, and a
    /// press already held when the screen starts does not exit.
    /// </summary>
    private bool canExit = false;

    /// <summary>
    /// The frame rate is capped at 30 and the time scale set back to 1 before anything else runs;
    /// the flags are reset because Start reads them.
    /// </summary>
    void Awake(){
		Application.targetFrameRate = 30;
		TimeManager.SetTimeScale (1.0f);
        m_pIns = this;
        guideFlag = false;
        mainGiftIsShow = false;
        weaponGiftIsShow = false;
        mShowHeroGift = false;
        mShowPartnerGift = false;
        hudButtonTime = 0;
    }

    void Start () {
        //启动播放菜单背景音乐
        AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath, 0f);
        // The daily reset runs before any guide check, so counters and VIP days are already
        // updated when the menu decides what to show.
        Invoke_DailyAwards();

        // First-run case: on level 0 with the server flag at 1, gift dialog 9 is shown and the
        // guide lookup moves into its success and close callbacks, which both run the same search.
        if (GameRunningData.Instance.CurrLevel == 0 && PGIAPManager.sharedInstance.SuperShowOpenGift == 1) {
            // Set before the dialog opens, so the later steps of Start do not open another prompt
            // on top of it.
            guideFlag = true;
            GiftControler.Instance.ShowGiftDialogByID(9, delegate {
                foreach(GuideData guideData in DataManager.GuideDatas.Objects){
                    if(guideData.LevelSelect == GameRunningData.Instance.CurrLevel){
                        guideFlag = Util.OpenGuide(guideData.ZoneId);
                        break;
                    }
                }
            }, delegate {
                foreach(GuideData guideData in DataManager.GuideDatas.Objects){
                    if(guideData.LevelSelect == GameRunningData.Instance.CurrLevel){
                        guideFlag = Util.OpenGuide(guideData.ZoneId);
                        break;
                    }
                }
            });
        } else {
            // Tries only the first guide row whose LevelSelect equals the current level, and
            // stores whether OpenGuide reported it opened.
            foreach (GuideData guideData in DataManager.GuideDatas.Objects) {
                if (guideData.LevelSelect == GameRunningData.Instance.CurrLevel) {
                    guideFlag = Util.OpenGuide(guideData.ZoneId);
                    break;
                }
            }
        }

        if (!guideFlag){
            // Falls back to guides keyed by player level when no level-based guide opened.
            guideFlag = Player_LevelGuide();
        }


        int currLevelID = GameRunningData.Instance.CurrLevel;
        // The saved ShowGuide level is written before the comparisons, so each unlock dialog shows
        // at most once; e.g. saved 4 and current 5 stores 5, and later visits at level 5 skip this
        // block.
        if (!guideFlag && GameRunningData.LoadData(Pref_Key.ShowGuide.ToString(), 0) < currLevelID) {
            GameRunningData.SaveData(Pref_Key.ShowGuide.ToString(), currLevelID);
            // Each branch compares the current level with the OpenLevel of a fixed level row and
            // opens a dialog with the matching guide text.
            if (currLevelID == DataManager.Levels.GetObject(1000102).OpenLevel) {
                guideFlag = true;
                (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowGuide("开启2星通缉令");
            } else if (currLevelID == DataManager.Levels.GetObject(1000103).OpenLevel) {
                guideFlag = true;
                (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowGuide("开启3星通缉令");
            } else if (currLevelID == DataManager.Levels.GetObject(1000302).OpenLevel) {
                guideFlag = true;
                (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowGuide("开启2星军火库");
            } else if (currLevelID == DataManager.Levels.GetObject(1000303).OpenLevel) {
                guideFlag = true;
                (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowGuide("开启3星军火库");
            }
        }

        // Picks the panel to reopen from the type of the last level played: 0 is main, 1 and 2 are
        // the first and second TJL tabs, 3 is the map and 4 is endless. E.g. a TJL level in zone 1
        // gives 1, which calls InvokeOpenTJL(0).
        int nidx = 0;
        if (!guideFlag && GameRunningData.Instance.LevelId > 0) {
            LevelData LastLevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
            int localCurLevelId = GameRunningData.LoadData(Pref_Key.Last_Level.ToString(), 1);
            // An unknown level id, or a type not listed below, leaves 0, the main panel.
            if (LastLevelData == null) {
                nidx = 0;
            } else if (LastLevelData.Type == (int)Level_Type.Level_TJL) {
                if (LastLevelData.ZoneId == 1) {
                    nidx = 1;
                } else {
                    nidx = 2;
                }
            } else if (LastLevelData.Type == (int)Level_Type.Level_normal || LastLevelData.Type == (int)Level_Type.Level_hard) {
                nidx = 3;
            } else if (LastLevelData.Type == (int)Level_Type.Level_Endless) {
                nidx = 4;
            }

            // When the saved Last_Level is below the current level and the upgrade row for the
            // last level id has an unlock title, the main panel is chosen instead.
            if (localCurLevelId < GameRunningData.Instance.CurrLevel) {
                PlayerUpgradesData nextUpdata = DataManager.PlayerUpgrades.GetObject(GameRunningData.Instance.LevelId);
                if (nextUpdata != null && !string.IsNullOrEmpty(nextUpdata.UnLockTitle)) {
                    nidx = 0;
                }
            }

        }

        switch (nidx) {
            case 0:
                OpenMain();
                break;
            case 1:
                InvokeOpenTJL(0);
                break;
            case 2:
                InvokeOpenTJL(1);
                break;
            case 3:
                HudManager.Instance.OpenHud(HudType.PanelMap, true, HudType.Level_PanelMain, true);
                break;
            case 4:
                HudManager.Instance.OpenHud(HudType.PanelEndLess, true, HudType.Level_PanelMain, true);
                break;
            default:
                OpenMain();
                break;
        }

        // Runs after a panel is open, whichever branch was taken.
        RefreshServiceData();
    }

    /// <summary>
    /// Each request is sent only while its cached string is empty, so repeated REFRESH_SERVICE_DATA
    /// broadcasts do not fetch again. Replies are stored on ServerLogic, and the mail reply also
    /// broadcasts a system prompt refresh.
    /// </summary>
    void RefreshServiceData() {
        if (UserAccount.Instance.IsRegisted) {
            if (string.IsNullOrEmpty(ServerLogic.Instance.serviceBigWheelData)) {
                ServerLogic.Instance.GetPKInfo(delegate(string _param) {
                    ServerLogic.Instance.serviceBigWheelData = _param;
                }, null, false);
            }
            if (string.IsNullOrEmpty(ServerLogic.Instance.serviceMailData)) {
                ServerLogic.Instance.GetMailLst(UserAccount.Instance.UID, delegate(string _mailJson) {
                    ServerLogic.Instance.serviceMailData = _mailJson;
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
                }, null, false);
            }
            if (string.IsNullOrEmpty(ServerLogic.Instance.serviceActiveData)) {
                ServerLogic.Instance.GetActivityCenterInfo(delegate(string _param) {
                    ServerLogic.Instance.serviceActiveData = _param;
                }, null, false);
            }
        } else {
            // Unregistered players fetch only the random name data.
            if (string.IsNullOrEmpty(ServerLogic.Instance.serviceUserData)) {
                ServerLogic.Instance.GetRndName(delegate(string _param) {
                    ServerLogic.Instance.serviceUserData = _param;
                }, null, false);
            }
        }
    }

    /// <summary>
    /// Stores the saved player level for CloseOwn, then opens the first guide row whose hero-level
    /// threshold is positive, already reached and not yet finished; row order decides which one
    /// wins. Returns false when no row qualifies.
    /// </summary>
    bool Player_LevelGuide () {
        int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        guideLastLevel = level;

        foreach (GuideData guideData in DataManager.GuideDatas.Objects) {
            // Rows with a threshold of 0 are skipped; at level 5, a row with threshold 3 qualifies
            // and one with threshold 6 does not.
            if (guideData.LevelSelectHeroLevel > 0 && guideData.LevelSelectHeroLevel <= level && !GameRunningData.Instance.FinishedGuideZoneID.Contains(guideData.ZoneId)){
                return Util.OpenGuide(guideData.ZoneId);
            }
        }
        return false;
    }

    public override void OnEnable () {
        // The widgets are refreshed at once, because changes made while this was disabled sent no
        // messages here.
        base.OnEnable();
        RefreshGoldAndGem();
        RefreshPlayerUI();
        // Every listener added here has a matching release in OnDisable with the same delegate; a
        // new message must be added to both to keep them paired.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), RefreshPlayerUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), RefreshVip);
        BroadcastMsg.Instance.AddListener<HudType>(MSG_HUD.OPEN_HUD.ToString(), OpenHud);
        BroadcastMsg.Instance.AddListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), CloseHud);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REGIST_SUCCESS.ToString(), RefreshPlayerUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SERVICE_DATA.ToString(), RefreshServiceData);
    }

    public override void OnDisable () {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), RefreshPlayerUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), RefreshVip);
        BroadcastMsg.Instance.ReleaseListener<HudType>(MSG_HUD.OPEN_HUD.ToString(), OpenHud);
        BroadcastMsg.Instance.ReleaseListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), CloseHud);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REGIST_SUCCESS.ToString(), RefreshPlayerUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SERVICE_DATA.ToString(), RefreshServiceData);
    }

    /// <summary>
    /// The back object is hidden while the level main panel is open and shown again when it closes;
    /// other HUD types are ignored.
    /// </summary>
    void OpenHud(HudType hudType) {
        if (hudType == HudType.Level_PanelMain) {
            back.SetActive(false);
        }
    }

    void CloseHud(HudType hudType) {
        if (hudType == HudType.Level_PanelMain) {
            back.SetActive(true);
        }
    }

    /// <summary>
    /// Besides updating the price widget, it saves game data, recomputes fighting power and
    /// broadcasts a system prompt refresh.
    /// </summary>
    void RefreshGoldAndGem () {
        m_Price.UpdatePrice();
        GameRunningData.Save();
        RefreshFighting();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
    }

    void RefreshFighting () {
        m_Fighting.text = FightingControler.GetAllFighting().ToString();
        FightingControler.ShowChangeDialog();
    }

    void RefreshPlayerUI () {
        int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        int playerExperience = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);

        PlayerUpgradesData upgradesData = null;
        // Levels 60 and above reuse upgrade row 59 for the required experience.
        if (level >= 60) {
            upgradesData = DataManager.PlayerUpgrades.GetObject(59);
        } else {
            upgradesData = DataManager.PlayerUpgrades.GetObject(level);
        }

        HeroData heroData = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);

        // The head icon is rebuilt on each refresh: the old children are destroyed before the
        // pooled icon for the battle hero is attached.
        Transform headIcon = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath).transform;
        heroIconRoot.DestroyAllChild();
        heroIconRoot.AttachChild(headIcon, true);

        UI2DSprite[] sprites = headIcon.GetComponentsInChildren<UI2DSprite>();
        foreach (UI2DSprite sp in sprites) {
            // Sprite depths are raised by 12 so the icon draws above the widgets around it.
            sp.depth = sp.depth + 12;
        }


        experienceText.text = string.Format(GlobalText.LevelText, playerExperience, upgradesData.Experience);
        playerLevel.text = level + "";
        // The bar fill is current experience over required experience; e.g. 150 of 300 gives 0.5.
        experienceBar.value = (float)playerExperience / (float)upgradesData.Experience;
        // Registered accounts show the account name; otherwise the name of the battle hero is
        // shown.
        if (UserAccount.Instance.IsRegisted) {
            playerName.text = UserAccount.Instance.UName;
        } else {
            playerName.text = heroData.Name;
        }
    }

    public void RefreshVip () {
        // Without the saved HasVIP flag, child "0" is shown. Otherwise the highest tier with days
        // left wins; e.g. with VIP2 and VIP3 both active, "3" is shown.
        if (GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false) == false) {
            VipBtn.SetChildActive("0");
        } else {
            int d = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1);
            int w = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2);
            int m = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP3);
            int n = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP4);

            if (n > 0) {
                VipBtn.SetChildActive("4");
            } else if (m > 0) {
                VipBtn.SetChildActive("3");
            } else if (w > 0) {
                VipBtn.SetChildActive("2");
            } else if (d > 0) {
                VipBtn.SetChildActive("1");
            }
        }
    }

    /// <summary>
    /// When the saved ShowDailyAwards value is lower than Util.GetCurrentTime, runs the daily
    /// reset. It increments the login day count, clears the daily award flags and fragment purchase
    /// list, resets the hard and TJL counts, sets big wheel times to 5 and ages the VIP data. The
    /// timestamp is stored afterwards on every call, so a repeat call with the same time skips the
    /// reset.
    /// </summary>
    public void Invoke_DailyAwards () {
        int currenTime = Util.GetCurrentTime();
        if (GameRunningData.Instance.ShowDailyAwards < currenTime) {
            int loadday = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 0);

            loadday++;
            GameRunningData.SaveData(Pref_Key.LoginDay.ToString(), loadday);
            GameRunningData.SaveData(Pref_Key.ShowActive.ToString(), false);

            GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
            MedalControler.RefreshDailyData();
            GameRunningData.ResetHardLevelCount();
            GameRunningData.ResetTJLCount();
            GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), 5);
            GameRunningData.Save<List<int>>(Pref_Key.ShopBuy_Fragment_New.ToString(), null);

            //vip weapon
            int time;
            if (GameRunningData.Instance.Vip_WeaponBuff.TryGetValue(1, out time)) {
                // The gap since the last reset is subtracted; e.g. buff 3 with gap 1 leaves 2,
                // while a gap of 3 or more removes the buff.
                time -= (currenTime - GameRunningData.Instance.ShowDailyAwards);
                if (time > 0) {
                    GameRunningData.Instance.Vip_WeaponBuff[1] = time;
                } else {
                    GameRunningData.Instance.Vip_WeaponBuff.Remove(1);
                }
            }

            // Ids are collected first, because removing keys from a Dictionary while enumerating
            // its Keys throws InvalidOperationException.
            List<int> removLst = new List<int>();
            foreach (int weaponId in GameRunningData.Instance.Vip_WeaponOwn.Keys) {
                // A weapon is marked for removal when its stored time minus the gap is zero or
                // less; e.g. 2 with gap 2 gives 0 and removes it from the save and from
                // WeaponControler.
                int weaponTime = GameRunningData.Instance.Vip_WeaponOwn[weaponId] - (currenTime - GameRunningData.Instance.ShowDailyAwards);
                if (weaponTime <= 0) {
                    removLst.Add(weaponId);
                }
            }

            foreach (int weaponId in removLst) {
                GameRunningData.Instance.Vip_WeaponOwn.Remove(weaponId);
                WeaponControler.Instance.RemoveVipWeaponOwn(weaponId);
            }

            int vip1 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1);
            int vip2 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2);
            int vip3 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP3);
            int vip4 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP4);
            // Each active tier's remaining count drops by one per reset; counts already at 0 are
            // not written.
            if (vip1 > 0) {
                vip1--;
                GameRunningData.SaveData(Pref_Key.VIP1.ToString(), vip1);
            }
            if (vip2 > 0) {
                vip2--;
                GameRunningData.SaveData(Pref_Key.VIP2.ToString(), vip2);
            }
            if (vip3 > 0) {
                vip3--;
                GameRunningData.SaveData(Pref_Key.VIP3.ToString(), vip3);
            }
            if (vip4 > 0) {
                vip4--;
                GameRunningData.SaveData(Pref_Key.VIP4.ToString(), vip4);
            }

            // HasVIP becomes false only when all four counts are 0.
            bool hasVIP = (vip1 + vip2 + vip3 + vip4) > 0;
            GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), hasVIP);
        }
        //end vip weapon

        GameRunningData.Instance.ShowDailyAwards = currenTime;
        // Saved even when no reset ran, so the next comparison uses this time.
        GameRunningData.Save();
        RefreshVip();
    }

    /// <summary>
    /// An empty title hides the label's parent; the "[b]" prefix is NGUI bold markup.
    /// </summary>
    public static void SetTitle (string title = "") {
        if (m_pIns != null) {
            m_pIns.m_Day.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(title));
            m_pIns.m_Day.text = "[b]" + title;
        }
    }

	/// <summary>
	/// Opens the TJL panel over the level main panel and clicks its tab at index whitch; Start
	/// passes 0 or 1.
	/// </summary>
	public void InvokeOpenTJL( int whitch ) {
        (HudManager.Instance.OpenHud(HudType.PanelTJL, true, HudType.Level_PanelMain, true).BaseWin as MapTJLUIControler).mainButs[whitch].OnClick();
	}

	public void InvokeOpenWeapon(){
        if (m_pIns != null) {
            // Presses within 0.7 seconds of the last accepted one are dropped; without an
            // instance, no debounce applies.
            if (Time.realtimeSinceStartup - m_pIns.hudButtonTime < 0.7f) {
                return;
            }
            m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }

        // Below level 3, a tip showing the zone index of level row 3 opens instead of the weapon
        // panel.
        if (GameRunningData.Instance.CurrLevel < 3) {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(3).ZoneId_Index));
            return;
        }

        // Opens the weapon panel and clicks its all button.
        HudBase curHudBase = HudManager.Instance.OpenHud(HudType.PanelWeapon, true, HudType.Level_PanelMain, true);
        (curHudBase.BaseWin as PanelWeaponSelControler).allButton.OnClick();
	}

	public void InvokeOpenToHero(){
        if (m_pIns != null) {
            if (Time.realtimeSinceStartup - m_pIns.hudButtonTime < 0.7f) {
                return;
            }
            m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }

        // The hero panel needs level 1 and is filled with ZhuJue characters; InvokeOpenToPartner
        // uses the same panel with HuoBan and level 2.
        if (GameRunningData.Instance.CurrLevel < 1) {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(1).ZoneId_Index));
            return;
        }

        HudBase curHudBase = HudManager.Instance.OpenHud(HudType.PanelHero, true, HudType.Level_PanelMain, true);
		(curHudBase.BaseWin as PanelHeroSelControler).InitHeros((int)CharacterType.ZhuJue);
	}

	public void InvokeOpenToPartner(){
        if (m_pIns != null) {
            if (Time.realtimeSinceStartup - m_pIns.hudButtonTime < 0.7f) {
                return;
            }
            m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }

        if (GameRunningData.Instance.CurrLevel < 2) {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(2).ZoneId_Index));
            return;
        }

        HudBase curHudBase = HudManager.Instance.OpenHud(HudType.PanelHero, true, HudType.Level_PanelMain, true);
		(curHudBase.BaseWin as PanelHeroSelControler).InitHeros((int)CharacterType.HuoBan);
	}

	public void OpenMain(){
        // The main panel opens with no parent HUD, unlike the other panels, and its own OpenMain
        // is called.
        HudBase curHudBase = HudManager.Instance.OpenHud(HudType.Level_PanelMain, false, HudType.None, true);
		(curHudBase.BaseWin as LevelMainUIController).OpenMain();
	}

    /// <summary>
    /// If the shop is already open, only the tab at index which is clicked. Otherwise, when the
    /// main panel is missing, every HUD is cleared back to it first, and then the shop opens over
    /// it. Callers pass 0 gem, 1 gold, 2 VIP, 3 fragment and 4 weapon.
    /// </summary>
    public void OpenShop( int which ) {
        if (HudManager.Instance.GetOpenHud(HudType.PanelShop) != null) {
            (HudManager.Instance.GetOpenHud(HudType.PanelShop).BaseWin as PanelShopControler).mainTabBtn[which].OnClick();
        } else {
            if (HudManager.Instance.GetOpenHud(HudType.Level_PanelMain) == null) {
                CloseAllHudToMain();
            }
            HudBase curHudBase = HudManager.Instance.OpenHud(HudType.PanelShop, true, HudType.Level_PanelMain, true);
            (curHudBase.BaseWin as PanelShopControler).mainTabBtn[which].OnClick();
        }
    }

    public void InvokeOpenVIP () {
        if (m_pIns != null) {
            if (Time.realtimeSinceStartup - m_pIns.hudButtonTime < 0.7f) {
                return;
            }
            m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }
        OpenShop(2);
    }

    public void InvokeOpenShopGold () {
        if (m_pIns != null) {
            if (Time.realtimeSinceStartup - m_pIns.hudButtonTime < 0.7f) {
                return;
            }
            m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }
        OpenShop(1);
    }

    public void InvokeOpenShopGem () {
        if (m_pIns != null) {
            if (Time.realtimeSinceStartup - m_pIns.hudButtonTime < 0.7f) {
                return;
            }
            m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }
        OpenShop(0);
    }

    public void InvokeOpenShopFragment () {
        OpenShop(3);
    }

    public void InvokeOpenShopWeapon () {
        OpenShop(4);
    }

    public override void CloseOwn(){
        AudioManager.PlaySound(AudioManager.BackFilePath, 0.1f, 1f);
        Util.ShowTime(string.Empty);
        // Closes the top HUD, if there is one.
        HudBase hudBase = HudManager.Instance.GetTopLayerHud(false);
        Util.ShowTime("CloseOwn1");
        if (hudBase != null){
            hudBase.BaseWin.CloseOwn();
            //补充处理 当上一个窗口为引导缩略图时 需要再隐藏一层
            if(hudBase.HudType == HudType.PanelGuide || hudBase.HudType == HudType.PanelSimpleDialog){
                CloseOwn();
            }
        }

        Util.ShowTime("CloseOwn2");
        HudBase hudBaseNew = HudManager.Instance.GetTopLayerHud(false);
        // Guide checks run only when the level main panel is back on top; guide 104 opens at level
        // 2 once zone 97 is finished.
        if (hudBaseNew.HudType == HudType.Level_PanelMain) {
            if (GameRunningData.Instance.CurrLevel == 2 && GameRunningData.Instance.FinishedGuideZoneID.Contains(97)) {
                Util.OpenGuide(104);
            }

            int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
            // Level guides are retried only after the player level has risen since the last
            // Player_LevelGuide call; e.g. stored 4 and saved 5.
            if (guideLastLevel < level) {
                Player_LevelGuide();
            }
        }
        Util.ShowTime("CloseOwn3");
    }

    public void CloseAllHudToMain(){
        //清除场景中的所有界面
        HudManager.Instance.ShowHudRoot.transform.DestroyAllChild();
        HudManager.Instance.HideHudRoot.transform.DestroyAllChild();
        HudManager.Instance.AllHuds.Clear();
        HudManager.Instance._curOpenHuds.Clear();
        OpenMain();
    }

    void Update () {
		// Exit fires on the first frame Escape is held after a frame with it released; holding it
		// down does not repeat the call.
		if( Input.GetKey(KeyCode.Escape)){
            if (canExit) {
                CallJavaManager.Instance.Exit();
            }
            canExit = false;
        } else {
            canExit = true;
        }
	}
}
