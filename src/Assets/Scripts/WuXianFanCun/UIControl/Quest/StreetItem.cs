/*
 * Shows one level button on a level map and opens the matching quest window when the button is
 * chosen. Init loads the LevelData, works out whether it is locked from the player's progress, and
 * picks a state of Lock, Cur or Pass that drives the icons and effects. Invoke_ChooseLevel repeats
 * the lock check and checks hard attempts. For endless levels it also checks the season before
 * opening the endless or normal quest panel.
 */
using UnityEngine;


public class StreetItem : MonoBehaviour
{
    //主线难度相关
    public LevelData m_LevelData;
    public Transform curTypeRoot;
    public Transform effectRoot;
    public Transform scoreIcons;

    public UILabel levelName;
    public UILabel levelTips;
    public int LevelID;
    private bool locked;

    public void Init(int _LevelID)
    {
        locked = false;
        LevelID = _LevelID;
        m_LevelData = DataManager.Levels.GetObject(LevelID);

        //locked状态的判断
        if (m_LevelData.Type == (int)Level_Type.Level_normal)
        {
            // A normal level is unlocked up to one past the last cleared level. For example, with
            // CurrLevel 5, level 6 is open and level 7 is locked.
            if (m_LevelData.Id > GameRunningData.Instance.CurrLevel + 1)
            {
                locked = true;
            }
        }
        else if (m_LevelData.Type == (int)Level_Type.Level_hard)
        {
            // Hard levels follow the same rule against CurrLevel_Hard.
            if (m_LevelData.Id > GameRunningData.Instance.CurrLevel_Hard + 1)
            {
                locked = true;
            }
        }
        else if (m_LevelData.Type == (int)Level_Type.Level_Endless)
        {
            locked = false;
        }

        gameObject.SetActive(true);
        //分数相关
        if (scoreIcons != null)
        {
            int _flag = Util.GetCurLevelStarCount(LevelID);
            // Stars are shown only for unlocked levels with at least one star.
            if (_flag > 0 && !locked)
            {
                scoreIcons.SetChildActiveForStar(_flag);
            }
            else
            {
                scoreIcons.SetChildActive(string.Empty);
            }
        }

        string _currTypeFlag = string.Empty;
        //当前难度&线路区分
        int _CurrLevel = 0;
        // _CurrLevel is the next level to play. Endless levels use their own ID, so an unlocked
        // endless level always gets the "Cur" state.
        if (m_LevelData.Type == (int)Level_Type.Level_hard)
        {
            _CurrLevel = GameRunningData.Instance.CurrLevel_Hard + 1;
        }
        else if (m_LevelData.Type == (int)Level_Type.Level_normal)
        {
            _CurrLevel = GameRunningData.Instance.CurrLevel + 1;
        }
        else if (m_LevelData.Type == (int)Level_Type.Level_Endless)
        {
            _CurrLevel = m_LevelData.Id;
        }

        if (locked)
        {
            // The state name is matched against child names under the effect and type roots. When
            // none applies, the name stays empty.
            _currTypeFlag = "Lock";
        }
        else if (LevelID == _CurrLevel)
        {
            _currTypeFlag = "Cur";
        }
        else if (LevelID < _CurrLevel)
        {
            _currTypeFlag = "Pass";
        }

        if (effectRoot != null)
        {
            effectRoot.SetChildActive(_currTypeFlag);
        }
        if (curTypeRoot != null)
        {
            curTypeRoot.SetChildActive(_currTypeFlag);
        }
        if (levelName != null)
        {
            // Boss levels show no zone number; other levels show it as zone-street.
            levelName.text = m_LevelData.QuestObjectiveType.Equals("Boss") ? string.Empty : m_LevelData.ZoneId + "-" + m_LevelData.StreetIndex;
        }
        if (levelTips != null)
        {
            // The tip is shown only while the level is locked and has tip text.
            levelTips.gameObject.SetActive(locked && !string.IsNullOrEmpty(m_LevelData.LevelTips));
            levelTips.text = m_LevelData.LevelTips;
        }
    }

    public void Invoke_ChooseLevel()
    {
        if (locked)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.MainLineLockTips);
            return;
        }
        if (m_LevelData == null)
        {
            m_LevelData = DataManager.Levels.GetObject(LevelID);
        }
        // Hard levels also need a remaining attempt.
        if (m_LevelData.Type == (int)Level_Type.Level_hard && GameRunningData.GetHardLevelCount(LevelID) <= 0)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        if (m_LevelData.Type == (int)Level_Type.Level_Endless)
        {
            HudBase hudBase = HudManager.Instance.GetHud(HudType.PanelEndLess);
            // When the endless panel exists but has no season info, a connection-style dialog is
            // shown instead.
            if (hudBase != null && (hudBase.BaseWin as EndlessUIControler).rankSeasonInfo == null)
            {
                ((HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin) as DialogUIControl).ShowConnectFail(GlobalText.NoSeasonTime, null);
                return;
            }
            long endTime = GameRunningData.LoadData(Pref_Key.SeasonEndTime.ToString(), (long)0);
            // endTime is compared in seconds against the server time converted from milliseconds.
            // Under 1800 seconds left, or with no saved end time, a confirm dialog is shown first
            // and the quest opens only from its OK callback.
            long leaving_time_seconds = endTime - DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000;
            if (leaving_time_seconds < 1800)
            {
                ((HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin) as DialogUIControl).ShowTipDialog(GlobalText.DialogTitleTip, GlobalText.DialogTip2,
                GlobalText.DialogOk, GlobalText.DialogClose, () =>
                {
                    (HudManager.Instance.OpenHud(HudType.PanelEndlessQuest, false, HudType.None, true).BaseWin as QuestUIControler).InitData(m_LevelData);
                }, null);
            }
            else
            {
                (HudManager.Instance.OpenHud(HudType.PanelEndlessQuest, false, HudType.None, true).BaseWin as QuestUIControler).InitData(m_LevelData);
            }
        }
        else
        {
            (HudManager.Instance.OpenHud(HudType.PanelQuest, false, HudType.None, true).BaseWin as QuestUIControler).InitData(m_LevelData);
        }
    }

    /// <summary>
    /// Forwards a click to Invoke_ChooseLevel.
    /// </summary>
    void OnClick()
    {
        Invoke_ChooseLevel();
    }
}
