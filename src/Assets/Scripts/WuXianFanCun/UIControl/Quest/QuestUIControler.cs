/*
 * Wraps a QuestUI in a window for normal, hard and endless levels. InitData stores the level,
 * fills the panel and shows the remaining attempts where the level type has a limit. The buttons
 * then lead either to the team screen or through EnterBattle into the Battle scene. Both actions
 * read the level stored by InitData.
 */
using UnityEngine;


public class QuestUIControler : BaseWin
{
    public GameObject[] m_GiftFlag;

    private LevelData m_LevelData;

    public QuestUI _questUI;
    public UILabel m_Tips;
    public UILabel levelCount;

    public ShiYongWFZ shiyongWFZ;

    public void InitData(LevelData levelData)
    {
        m_LevelData = levelData;
        _questUI.InitData(m_LevelData);
        if (m_Tips != null) m_Tips.text = "[edc02f]TIPS:[-]" + GlobalText.TipsText;
        // Hard levels show their own remaining count. Endless levels show the count for TJL type
        // 8, and other types hide the label.
        if (levelCount != null)
        {
            //难度 3 和无限泛存的tiaojilhard  都需要次数tip
            if (levelData.Type == (int)Level_Type.Level_hard)
            {
                levelCount.gameObject.SetActive(true);
                levelCount.text = GameRunningData.GetHardLevelCount(levelData.Id).ToString();
            }
            else if (levelData.Type == (int)Level_Type.Level_Endless)
            {
                levelCount.gameObject.SetActive(true);
                levelCount.text = GameRunningData.GetTJLTypeCount(8).ToString();
            }
            else
            {
                levelCount.gameObject.SetActive(false);
            }
        }
        if (shiyongWFZ != null)
        {
            shiyongWFZ.InitData(m_LevelData);
        }
        AudioManager.PlaySound(AudioManager.CloseDoorFilePath, 0.1f, 1f);
    }

    public void Invoke_OpenTeam()
    {
        CloseOwn();
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.5f, 1f);
        // The team screen is told to return to the endless panel or to the map, depending on where
        // the quest came from.
        if (m_LevelData.Type == (int)Level_Type.Level_Endless)
        {
            HudManager.Instance.OpenHud(HudType.PanelTeam, true, HudType.PanelEndLess, true);
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.PanelTeam, true, HudType.PanelMap, true);
        }
    }

    public void Invoke_AcceptTask()
    {
        EnterBattle();
    }

    private void EnterBattle()
    {
        // A missing level or a locked zone is rejected before any attempt count is checked.
        if (m_LevelData == null || Util.ZoneIsLock(m_LevelData.ZoneId))
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.LevelNotOpened);
            return;
        }
        if (m_LevelData.Type == (int)Level_Type.Level_hard)
        {
            if (GameRunningData.GetHardLevelCount(m_LevelData.Id) <= 0)
            {
                SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
                dialog.ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
        }
        else if (m_LevelData.Type == (int)Level_Type.Level_Endless)
        {
            // Endless runs draw on the same type 8 count shown in InitData. Starting one also
            // broadcasts the stop message for the slot machine music.
            if (GameRunningData.GetTJLTypeCount(8) <= 0)
            {
                SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
                dialog.ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.STOP_SLOT_MUSIC.ToString());
        }
        // Only levels with a positive ID are counted for the effective user statistic.
        if (m_LevelData.Id > 0)//泛存模式不统计有效玩家
        {
            //有效玩家统计
            CollectInfoManager.OrdinaryEvent("EffectiveUser", true);
        }

        // The level ID is stored and a level start event is logged. LastResult is then preset to
        // true before the Battle scene loads.
        GameRunningData.Instance.LevelId = m_LevelData.Id;
        //埋点
        CollectInfoManager.LevelStart(new string[] { GameRunningData.Instance.LevelId.ToString() });
        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.1f, 1f);
        GameRunningData.Instance.LastResult = true;
        Loading loading = HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading;
        loading.ApplicationLoadLevel(SceneName.Battle);
    }
}
