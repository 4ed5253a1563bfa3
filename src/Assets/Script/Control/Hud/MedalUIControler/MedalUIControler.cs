/*
 * Hosts the medal window, which has an achievement tab and a daily tab, each filled with
 * AchievementItem rows. The static RefreshFlag is the shared trigger: Awake, OnEnable, tab
 * switches and AchievementItem.OnReceive set it, and Update turns it into one run of the InitData
 * coroutine for the current tab. Tab clicks arrive through the static
 * MainButton.OnGroupButtonClick event, which is subscribed in OnEnable and released in OnDisable.
 * RefreshPromptSystem keeps each tab's badge showing how many rows have a reward ready.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LitJson;

/// <summary>
/// The value selects both the tab shown here and the received set that AchievementItem.OnReceive
/// writes to.
/// </summary>
public enum MedalPanel {
    ACHIEVEMENT = 1,
    DAILY = 2
}

public class MedalUIControler : BaseWin
{
    /// <summary>
    /// The tab whose rows InitData builds. OnEnable resets it to ACHIEVEMENT each time the window
    /// opens.
    /// </summary>
    private MedalPanel CurrPanel;
    public UIPanel panel_achievement;
    public UIPanel panel_daily;
    public UILabel btnPrompt_achievement;
    public UILabel btnPrompt_daily;

    public Transform UIAchievementGridparent;
    public Transform UIGridDailyparent;
    public GameObject DailyEmptyTip;

    private List<AchievementData> _Achievements;
    private List<DailyData> _Dailys;
    public MainButton dailyButton;
    /// <summary>
    /// Static, so every instance shares it and rows can raise it without holding a reference to
    /// this window.
    /// </summary>
    public static bool RefreshFlag;
    /// <summary>
    /// Handle of the running rebuild, kept so that a new rebuild can stop the old one.
    /// </summary>
    private Coroutine _initDataRoutine;
    void Awake()
    {
        RefreshFlag = true;
    }
    void Update()
    {
        if (RefreshFlag)
        {
            // Stopping the previous run keeps two rebuilds from adding rows to the same grid at
            // the same time.
            if (_initDataRoutine != null)
            {
                StopCoroutine(_initDataRoutine);
            }
            _initDataRoutine = StartCoroutine(InitData());
            // Cleared after starting, so each raise causes exactly one rebuild.
            RefreshFlag = false;
        }
    }
    public override void OnEnable() {
        CurrPanel = MedalPanel.ACHIEVEMENT;
        RefreshFlag = true;
        // Subscribed before dailyButton.OnClick, so any group event that click raises already
        // reaches OnButtonClick.
        MainButton.OnGroupButtonClick += OnButtonClick;
        dailyButton.OnClick();
        RefreshPromptSystem();
    }

    public override void OnDisable()
    {
        // The event is static, so without this the disabled window would keep handling tab clicks.
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }
    public void OnButtonClick(int Group, int which)
    {
        // Other button groups share this event and are ignored. In group 1, index 0 is the
        // achievement tab and index 1 is the daily tab.
        if (Group != 1)
        {
            return;
        }
        switch (which)
        {
            case 0:
                ShowPanelACHIEVEMENT();
                break;
            case 1:
                ShowPanelDAILY();
                break;
        }
    }

    IEnumerator InitData()
    {
        switch (CurrPanel)
        {
            case MedalPanel.ACHIEVEMENT:
                _Achievements = MedalControler.GetAllAchievementDataShouldShow();
                // Old rows are destroyed first. Then one pooled row is added per item every 0.05
                // seconds, each 68 units below the previous one, so the third row (i = 2) sits at
                // y = -136.
                UIAchievementGridparent.DestroyAllChild();
                for (int i = 0; i < _Achievements.Count; i++)
                {
                    Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemFilePath).transform;
                    UIAchievementGridparent.AttachChild(_AchievementsItemPrefab, true);
                    AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                    _AchievementsItem.InitData(_Achievements[i],MedalPanel.ACHIEVEMENT);
                    _AchievementsItem.transform.localPosition = new Vector3(0, -68 * i, 0);
                    yield return new WaitForSeconds(0.05f); 
                }
                break;
            case MedalPanel.DAILY:
                _Dailys = MedalControler.GetAllDailyDataShouldShow();
                UIGridDailyparent.DestroyAllChild();
                // The empty tip shows only when there are no daily rows to show.
                DailyEmptyTip.SetActive(_Dailys.Count == 0);
                for (int i = 0; i < _Dailys.Count; i++)
                {
                    Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemDailyFilePath).transform;
                    UIGridDailyparent.AttachChild(_AchievementsItemPrefab, true);
                    AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                    _AchievementsItem.InitData(_Dailys[i],MedalPanel.DAILY);
                    _AchievementsItem.transform.localPosition = new Vector3(0, -68 * i, 0);
                    yield return new WaitForSeconds(0.05f); 
                }
                break;
            default:
                break;
        }
    }

    public void ShowPanelACHIEVEMENT() {
        // Clicking the current tab again returns early, so the list is not rebuilt.
        if (CurrPanel == MedalPanel.ACHIEVEMENT)
        {
            return;
        }
        // Hiding the other tab also destroys its rows; they are rebuilt when that tab is shown
        // again.
        this.HidePanel(MedalPanel.DAILY);
        this.panel_achievement.gameObject.SetActive(true);
        CurrPanel = MedalPanel.ACHIEVEMENT;
        RefreshFlag = true;
    }

    public void ShowPanelDAILY()
    {
        if (CurrPanel == MedalPanel.DAILY)
        {
            return;
        }
        this.HidePanel(MedalPanel.ACHIEVEMENT);
        this.panel_daily.gameObject.SetActive(true);
        CurrPanel = MedalPanel.DAILY;
        RefreshFlag = true;
    }

    /// <summary>
    /// 移除界面
    /// </summary>
    /// <param name="flag"></param>
    private void HidePanel(MedalPanel flag)
    {
        switch (flag)
        { 
            case  MedalPanel.ACHIEVEMENT:
                this.panel_achievement.gameObject.SetActive(false);
                UIAchievementGridparent.DestroyAllChild();
                break;
            case  MedalPanel.DAILY:
                this.panel_daily.gameObject.SetActive(false);

                UIGridDailyparent.DestroyAllChild();
                break;
        }
    }

    public void RefreshGoldAndGem() {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        RefreshPromptSystem();
    }

    /// <summary>
    /// Reads both lists fresh and counts the rows whose Progress is -100. A count of 3 shows "3" on
    /// that tab's badge, and a count of 0 hides the badge.
    /// </summary>
    private void RefreshPromptSystem()
    {
        List<AchievementData> canGetAch = new List<AchievementData>();
        foreach (var item in MedalControler.GetAllAchievementDataShouldShow())
        {
            if (item.Progress == -100) {
                canGetAch.Add(item);
            }
        }
        int achievementCount = canGetAch.Count;

        List<AchievementData> canGetDaily = new List<AchievementData>();
        foreach (var item in MedalControler.GetAllDailyDataShouldShow())
        {
            if (item.Progress == -100)
            {
                canGetDaily.Add(item);
            }
        }
        int dailyCount = canGetDaily.Count;

        btnPrompt_achievement.gameObject.SetActive(achievementCount > 0);
        btnPrompt_achievement.text = achievementCount.ToString();
        btnPrompt_daily.gameObject.SetActive(dailyCount > 0);
        btnPrompt_daily.text = dailyCount.ToString();
    }


}   
