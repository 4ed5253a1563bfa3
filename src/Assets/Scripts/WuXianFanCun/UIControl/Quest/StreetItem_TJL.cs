/*
 * Shows one TJL type entry with its lock state, remaining attempts and a degree counted from
 * unlocked levels. RefreshUI scans all levels of this TJL type and counts those the player has
 * reached as the degree. It also keeps the highest such level. The children of the "Type" child
 * are then updated by name. RefreshUI reruns on the LEVEL_UPGRADE message. Invoke_ChooseLevel
 * passes the level and degree to the TJL quest window.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class StreetItem_TJL : MonoBehaviour
{
    public LevelData m_LevelData;

    public int TJLType;
    private bool locked;
    private Transform typeRoot;
    /// <summary>
    /// Number of this type's levels whose OpenLevel the player has reached. It is shown as stars
    /// and used as the difficulty to open.
    /// </summary>
    private int degree;

    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.LEVEL_UPGRADE.ToString(), RefreshUI);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LEVEL_UPGRADE.ToString(), RefreshUI);
    }

    public void Init(int type)
    {
        degree = 0;
        TJLType = type;
        // Init must run before RefreshUI because typeRoot is only set here.
        typeRoot = transform.FindChild("Type").SetChildActive(TJLType.ToString());
        RefreshUI();
    }

    public void RefreshUI()
    {
        degree = 0;
        List<LevelData> xx = new List<LevelData>();
        foreach (LevelData levelData in DataManager.Levels.Objects)
        {
            if (Util.GetTJLType(levelData.Id) == TJLType && levelData.Type == (int)Level_Type.Level_TJL)//2类型
            {
                xx.Add(levelData);
            }
        }
        int _CurrLevel = GameRunningData.Instance.CurrLevel;
        foreach (var item in xx)
        {
            // Levels that need a higher current level are skipped and do not count toward degree.
            if (item.OpenLevel > _CurrLevel)
            {
                continue;
            }
            degree++;
            // Keeps the unlocked level with the highest ID. m_LevelData is not cleared at the
            // start of RefreshUI.
            if (m_LevelData == null || (m_LevelData.Id < item.Id))
            {
                m_LevelData = item;
            }
        }

        // Zero unlocked levels means the whole entry is locked.
        locked = degree == 0;

        for (int i = 0; i < typeRoot.childCount; i++)
        {
            GameObject go = typeRoot.GetChild(i).gameObject;
            if (go.name.Equals("Lock"))
            {
                go.SetActive(locked);
            }
            else if (go.name.Equals("Unlock"))
            {
                go.SetActive(!locked);
                if (!locked)
                {
                    UIButton btn = null;
                    btn = go.GetComponent<UIButton>();
                    // The Unlock button's click is wired to Invoke_ChooseLevel by method name.
                    EventDelegate ed = new EventDelegate(this, "Invoke_ChooseLevel");
                    EventDelegate.Add(btn.onClick, ed);
                }
            }
            else if (go.name.Equals("Count"))
            {
                go.SetActive(!locked);
                if (!locked)
                {
                    int x = GameRunningData.GetTJLTypeCount(TJLType);
                    // With no attempts left, a fixed literal replaces the remaining/default count
                    // text.
                    string str = x == 0 ? "重置副本" : string.Format(GlobalText.TJLCountTips, x, Util.GetTJLTypeDefaultCount(TJLType));
                    go.GetComponent<UILabel>().text = str;
                }
            }
            else if (go.name.Equals("Point"))
            {
                go.SetActive(!locked);
                // The second SetActive decides the result, so Point shows whenever attempts
                // remain.
                go.SetActive(GameRunningData.GetTJLTypeCount(TJLType) > 0);
                if (go.activeSelf)
                {
                    go.GetComponent<UILabel>().text = GameRunningData.GetTJLTypeCount(TJLType).ToString();
                }
            }
            else if (go.name.Equals("ScoreIcons"))
            {
                for (int j = 0; j < go.transform.childCount; j++)
                {
                    Transform trans = go.transform.GetChild(j);
                    if (trans.name.Equals("Root"))
                    {
                        // The star row under "Root" shows one star per unlocked degree.
                        trans.SetChildActiveForStar(degree);
                    }
                }
            }
        }
    }

    public void Invoke_ChooseLevel()
    {
        if (locked) return;
        // If no level was found yet, Init reruns the scan for this type.
        if (m_LevelData == null)
        {
            Init(TJLType);
        }
        if (GameRunningData.GetTJLTypeCount(TJLType) <= 0)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        (HudManager.Instance.OpenHud(HudType.PanelTJLQuest, false, HudType.None, true).BaseWin as QuestTJLUIControler).InitData(m_LevelData.Id, degree);
    }
}
