/*
 * Drives the endless-mode ranking window and the helpers it uses. When user data initialises, the
 * player's saved endless score is uploaded, or a cached upload reply is reused. Whether the upload
 * succeeds or fails, the season ranking is then fetched, the season reset is checked and the rank
 * grid is filled row by row. The season end time is stored in saved data by the window and read
 * back by SeasonTime for its countdown. FightingControler separately adds up saved, weapon and
 * hero combat power and remembers the last value shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EndlessUIControler : ServerBaseWin
{
	/// <summary>
	/// Persisted war-zone name, generated in Start only when none is saved yet.
	/// </summary>
	public string WarZone;
	public RankSeasonInfo rankSeasonInfo;
	/// <summary>
	/// Previous season's data, used as a fallback when the server reports no current season.
	/// </summary>
	private RankSeasonInfo lastRankSeasonInfo;

	/// <summary>
	/// The player's own entry; its _id is shown as the rank position, and it is replaced by the
	/// server's myRank once the ranking arrives.
	/// </summary>
	public RankBean myRankBean;
	public Transform RankGridparent;
	public UILabel m_MyRank;
	public UILabel m_MyFighting;
    public UILabel m_MyCeng;
	public GameObject dailyPrompt;
	public GameObject gloryPrompt;
    public StreetItem mStreetItem;
    public int myEndlessScore;
    public int myEndlessLevel;

    //可挑战次数
    public UILabel levelCount;
    public GameObject levelCountIsZero;

	public SeasonTime seasonTime;

    public override bool InitUserData()
    {
        if (base.InitUserData())
        {
            myEndlessScore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);
			myRankBean = new RankBean(50000, UserAccount.Instance.UID, UserAccount.Instance.UName, myEndlessScore,string.Empty);
			
			// A cached reply skips the upload and goes straight to the ranking fetch through the
			// same success path.
			if(string.IsNullOrEmpty(ServerLogic.Instance.serviceUpdateRankData))
				ServerLogic.Instance.UpdateRankInfo(myRankBean, UpdateRankInfoSuccess, UpdateRankInfoFail, true);
			else
				UpdateRankInfoSuccess(ServerLogic.Instance.serviceUpdateRankData);
            return true;
        }
        return false;
    }

	void Start(){

		WarZone = GameRunningData.LoadData(Pref_Key.WarZone.ToString(),string.Empty);
		// Needs at least one PlayerNames entry of Type 3, since an empty list makes the index
		// below invalid. With roomNumMax 1, Range(0,1) returns 0, so the room suffix is
		// Util.NumToString(1).
		if(string.IsNullOrEmpty(WarZone)){
			List<PlayerNameData> ListCanSelect = new List<PlayerNameData>();
			foreach(PlayerNameData PND in DataManager.PlayerNames.Objects) {
				if(PND.Type==3){
					ListCanSelect.Add(PND);
				}
			}
			int roomNumMax = 1;
			WarZone = string.Format(GlobalText.warzoneFormat,ListCanSelect[UnityEngine.Random.Range(0, ListCanSelect.Count)].Name,Util.NumToString( UnityEngine.Random.Range(0,roomNumMax)+1));
			GameRunningData.SaveData(Pref_Key.WarZone.ToString(), WarZone);
		}

	}

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(GlobalText.EndLess);
        // Registration here is paired with ReleaseListener in OnDisable, so reopening the window
        // doesn't stack handlers.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString(), RefreshTabPrompt);

		UIPanel panle = RankGridparent.parent.GetComponent<UIPanel>();
		if(panle!=null){
			SpringPanel.Begin(panle.cachedGameObject, new Vector3(28,-13,0), 13);
		}

		RefreshTabPrompt();

        mStreetItem.Init(3000001);

        // Reloaded on every enable because UpdateSeasonInfo may have reset these saved values to
        // 0.
        myEndlessLevel = GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(), 0);
        myEndlessScore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);



        // The type-8 count holds the remaining challenge tries: a positive count shows the number,
        // and zero shows the empty marker instead.
        if (GameRunningData.GetTJLTypeCount(8) > 0)
        {
            levelCount.gameObject.SetActive(true);
            levelCount.text = GameRunningData.GetTJLTypeCount(8).ToString();
            levelCountIsZero.SetActive(false);
        }
        else
        {
            levelCount.gameObject.SetActive(false);
            levelCountIsZero.SetActive(true);
        }
        
    }

    public override void RegistSuccess()
    {
        base.RegistSuccess();
        // A freshly registered account uploads a score of 0 rather than the saved score.
        myRankBean = new RankBean(50000, UserAccount.Instance.UID, UserAccount.Instance.UName, 0, string.Empty);
        ServerLogic.Instance.UpdateRankInfo(myRankBean, UpdateRankInfoSuccess, UpdateRankInfoFail, true);
    }

    void getRankLstSuccess(string _rankJson)
    {
        Debug.Log(_rankJson);
		rankSeasonInfo =  JsonUtil.getSeasonInfo(_rankJson);
		lastRankSeasonInfo = JsonUtil.getLastSeasonInfo(_rankJson);

		// Only the current season runs UpdateSeasonInfo, so the reset check is skipped when
		// falling back to last season. With neither season, a dialog offers to close the window.
		if(rankSeasonInfo == null){
			if(lastRankSeasonInfo!= null){
				myRankBean = lastRankSeasonInfo.myRank;
				RefreshRank(lastRankSeasonInfo);
				Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString());
			}else{
				DialogUIControl dialog =  HudManager.Instance.OpenHud(HudType.PanelDialog, false).BaseWin as DialogUIControl;
				dialog.ShowConnectFail(GlobalText.NoSeasonTime,CloseOwn);
			}
		}
		else{
        myRankBean = rankSeasonInfo.myRank;
		UpdateSeasonInfo();
        RefreshRank(rankSeasonInfo);
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString());
		}
    }

    void getRankLstFail(string _param)
    {
		DialogUIControl dialog =  HudManager.Instance.OpenHud(HudType.PanelDialog, false).BaseWin as DialogUIControl;
		dialog.ShowConnectFail(GlobalText.ConnectFail,CloseOwn);
    }

    void UpdateRankInfoSuccess(string _rankJson)
    {
		// Cached so a later InitUserData can skip the upload.
		ServerLogic.Instance.serviceUpdateRankData = _rankJson;
		ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, getRankLstSuccess, getRankLstFail);
    }

    void UpdateRankInfoFail(string _param)
    {
		// A failed upload still fetches the ranking, so the window fills either way.
		ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, getRankLstSuccess, getRankLstFail);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString(), RefreshTabPrompt);
    }

    void RefreshRank(RankSeasonInfo rankSeasonInfo)
    {
		// A rank of zero or below is shown as 0.
		if(myRankBean._id<=0){
			myRankBean._id = 0;
		}
        m_MyRank.text = myRankBean._id.ToString();
        m_MyFighting.text = myRankBean._score.ToString();
        // Uses the level loaded in OnEnable, not a server value.
        m_MyCeng.text = myEndlessLevel.ToString();
        StartCoroutine(AddList(rankSeasonInfo.Ranklist));
    }

    /// <summary>
    /// Adds one row every 0.05 s, spaced 50 units apart; for example, 20 rows sit at y 0 down to
    /// -950.
    /// </summary>
    IEnumerator AddList(List<RankBean> Ranklist)
    {
		SpringPanel.Begin(RankGridparent.parent.gameObject, new Vector3(28,-27,0), 8);
		RankGridparent.DestroyAllChild();
        for (int i = 0; i < Ranklist.Count; i++)
        {
            Transform _RankItem = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;

            RankGridparent.AttachChild(_RankItem);
            RankItem ri = _RankItem.GetComponent<RankItem>();
            ri.InitData(Ranklist[i]);
			_RankItem.localPosition = new Vector3(0,-50*i);
            yield return new WaitForSeconds(0.05f);
        }
		// A player ranked beyond 20 gets an empty separator row and then their own row after the
		// list. With 20 rows, these land at -1000 and -1050.
		if (myRankBean._id > 20)
		{
			Transform _RankItemdain = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
			
			RankGridparent.AttachChild(_RankItemdain);
			RankItem ridian = _RankItemdain.GetComponent<RankItem>();
			ridian.InitData(new RankBean(string.Empty,0));
			_RankItemdain.localPosition = new Vector3(0,-50*Ranklist.Count);
			yield return new WaitForSeconds(0.05f);
				Transform _RankItem = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
				
				RankGridparent.AttachChild(_RankItem);
				RankItem ri = _RankItem.GetComponent<RankItem>();
				ri.InitData(myRankBean);
				_RankItem.localPosition = new Vector3(0,-50*(Ranklist.Count+1));
			yield return new WaitForSeconds(0.05f);
		}
    }

	/// <summary>
	/// 刷新标签提示
	/// </summary>
	public void RefreshTabPrompt()
	{
		// The glory tab marker shows only when achievements for the player's entry are pending;
		// the daily marker stays hidden.
		gloryPrompt.SetActive(RankControler.GetAllAchievementDataShouldShow(myRankBean).Count > 0);
		dailyPrompt.SetActive(false); 
	}

	public void ShowGuiZe(){
		DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog, false).BaseWin as DialogUIControl;
		dialog.ShowGuiZe("ENDLESS");
	}

	public void ResetTimes(){
		// Sets the type-8 challenge count to 1.
		GameRunningData.SaveTJLTypeCountData(8, 1);
	}

	private void UpdateSeasonInfo(){
        // The saved end time is in seconds, while the server end time is converted from
        // milliseconds by dividing by 1000.
        long seasonEndTime = GameRunningData.LoadData(Pref_Key.SeasonEndTime.ToString(), 0L);
		// A later server end time means a new season. A saved value of 0 on a first run therefore
		// always triggers the reset.
		if( seasonEndTime< DateTimeExtension.currenttimemillis(rankSeasonInfo.EndTime)/1000){

            GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), 0);
            GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(), 0);

            // Achievement ids above 100 are gathered first and removed in a second loop, so the
            // collection isn't changed while it is being enumerated.
            List<int> cop = new List<int>();
            foreach (var item in GameRunningData.Instance.ReceivedAchievement)
            {
                if (item > 100)
                {
                    cop.Add(item);
                }
            }

            foreach (var item in cop)
            {
                GameRunningData.Instance.ReceivedAchievement.Remove(item);
            }
            GameRunningData.Save();
            GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(), DateTimeExtension.currenttimemillis(rankSeasonInfo.EndTime) / 1000);
			// Restarts the countdown so it reads the new end time saved just above.
			seasonTime.OnEnable();
		}
	}

    public override void CloseOwn()
    {
        // Closes the endless shop panel if it is open before closing this window.
        HudBase hudBase = HudManager.Instance.GetOpenHud(HudType.PanelEndlessShop);
		if(hudBase!=null){
			hudBase.BaseWin.CloseOwn();
		}
        base.CloseOwn();
    }
}


public class SeasonTime : CountdownTime{

	public override void OnEnable(){
		base.OnEnable();
		// Read after base.OnEnable and stored in seconds, matching what UpdateSeasonInfo saves.
		targetTime = GameRunningData.LoadData(Pref_Key.SeasonEndTime.ToString(), 0L);
	}

	public override  void UpdateTimeUI(int leftTime)
	{
		string day = string.Empty;
		// More than one day shows whole days, so 90000 s gives "1天"; anything shorter uses the
		// minutes format.
		if (leftTime>24*60*60)
		{
			day = (leftTime/24/60/60)+"天";
		}
		else
		{
			day = Util.ToTimeMinutes(leftTime);
		}
		// targetTime is multiplied by 1000 to give the milliseconds the date conversion takes.
		System.DateTime time = DateTimeExtension.ConvertLongDateTime(targetTime*1000);
		showTime.text = string.Format(GlobalText.SeasonTime,time.Month,time.Day,time.Hour,time.Minute, day);
	}

	public override  void TimeIsOut()
	{
		if (showTime != null)
		{
			showTime.text = GlobalText.NoSeasonTime;
		}
	}
}

public class FightingControler
{
    /// <summary>
    /// newFighting is the last computed total; showFighting is the last total the change dialog has
    /// handled.
    /// </summary>
    static int newFighting = 0;
    static int showFighting = 0;

    public static int GetAllFighting()
    {
        // The 200 is overwritten at once by the saved value, which also defaults to 200.
        int tmpFighting = 200;

        tmpFighting = GameRunningData.LoadData(Pref_Key.Fighting.ToString(), 200);

        tmpFighting += GetWeaponFighting();

        tmpFighting += GetHeroFighting();
        // Recorded so ShowChangeDialog can compare it with the last shown value.
        newFighting = tmpFighting;
        return tmpFighting;
    }

    public static int GetHeroFighting()
    {
        int tmpheroFighting = 0;
        // Only heroes the player owns count, across both the main and helper character types.
        List<HeroData> tmpShouldShows = HeroControler.Instance.GetAllHeroDataShouldShow((int)CharacterType.ZhuJue);
        for (int i = 0; i < tmpShouldShows.Count; i++)
        {
            HeroData tmpHero = tmpShouldShows[i];
            if (Util.IsHaveHero(tmpHero.Id))
            {
                tmpheroFighting += HeroControler.Instance.GetCurFinalOverall(tmpHero);
            }
        }

        List<HeroData> tmpShouldShowsHelper = HeroControler.Instance.GetAllHeroDataShouldShow((int)CharacterType.HuoBan);
        for (int i = 0; i < tmpShouldShowsHelper.Count; i++)
        {
            HeroData tmpHero = tmpShouldShowsHelper[i];
            if (Util.IsHaveHero(tmpHero.Id))
            {
                tmpheroFighting += HeroControler.Instance.GetCurFinalOverall(tmpHero);
            }
        }
        return tmpheroFighting;
    }

    public static int GetWeaponFighting()
    {
        int tmpheroFighting = 0;
        List<WeaponData> wdShows = WeaponControler.Instance.GetAllWeaponDataShouldShow();

        for (int i = 0; i < wdShows.Count; i++)
        {
            WeaponData tmpWd = wdShows[i];
            if (Util.IsHaveWeapon(tmpWd.Id))
            {
                // Only owned weapons count.
                tmpheroFighting += WeaponControler.Instance.GetCurDisplayFinalOveall(tmpWd.Id, true);
            }
        }
        return tmpheroFighting;
    }

    public static void ShowChangeDialog()
    {
        if (showFighting == newFighting)
        {
            return;
        }
        // The dialog appears only on an increase and never on the first call. For example, 0→1500
        // just records; 1500→1800 shows the dialog; 1800→1700 records silently.
        if(showFighting!=0 && showFighting < newFighting)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false).BaseWin as SimpleDialog;
            simpleDialog.ShowItem(Item_Type.Fighting, showFighting, newFighting);
        }
        showFighting = newFighting;
    }
}
