/*
 * A daily-award pop-up with two views. The "now" view shows the last claimed slot, and the other
 * view shows the slot for the current day through DailyAwardsUI's lookup mode. The tier comes from
 * the open PanelDailyAwards window, or 0 if that window is not open. Closing the "now" view
 * reopens the dialog in the other view. Closing that view opens PanelActive once.
 */
using UnityEngine;


public class DialogDailyAward : DialogBean
{
    public GameObject nowRoot;
    public GameObject nextRoot;

    public bool now = true;

    public DailyAwardsUI _dailyAwardsUI;

    public void RefreshUI()
    {
        var hud = HudManager.Instance.GetOpenHud(HudType.PanelDailyAwards);
        int vipId = 0;
        if (hud != null)
        {
            vipId = (hud.BaseWin as DailyAwardsUIControler).currVIPID;
        }

        if (now)
        {
            nowRoot.SetActive(true);
            nextRoot.SetActive(false);
            // Passing no controller hides the claimed and current-day markers.
            _dailyAwardsUI.Init(DailyAwardsControler.Instance.getLastSlotData(vipId), null, vipId);
        }
        else
        {
            nowRoot.SetActive(false);
            nextRoot.SetActive(true);
            // A null record and controller make Init find the slot itself.
            _dailyAwardsUI.Init(null, null, vipId);
        }
    }
    public override void OnCloseClick()
    {
        base.OnCloseClick();

        if (now)
        {
            (HudManager.Instance.OpenHud(HudType.PanelDialog, false).BaseWin as DialogUIControl).ShowDailyAward(false);
        }
        else
        {
            // The saved ShowActive flag limits this to the first close of this view.
            if (!GameRunningData.LoadData(Pref_Key.ShowActive.ToString(), false))
            {
                //首登陆关活动说明
                GameRunningData.SaveData(Pref_Key.ShowActive.ToString(), true);
                HudManager.Instance.OpenHud(HudType.PanelActive, false);
            }
        }
    }
}
