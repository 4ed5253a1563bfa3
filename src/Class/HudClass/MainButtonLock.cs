/*
 * Extends MainButton with an unlock check. A Lock object is shown while the current level is below
 * openLevel or the stored player level (default 1) is below openHeroLevel, and a zero value
 * disables that check. The lock refreshes on each LEVEL_UPGRADE broadcast while the object is
 * enabled.
 */
using UnityEngine;
using Broadcast;

public class MainButtonLock : MainButton {

    public GameObject Lock;
    public int openLevel;
    public int openHeroLevel;
    // Use this for initialization
    private void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.LEVEL_UPGRADE.ToString(), SetLock);
    }
    private void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LEVEL_UPGRADE.ToString(), SetLock);
    }
    public override void Start()
    {
        // The lock is set before base.Start, which may activate the button and raise the group
        // event.
        SetLock();
        base.Start();
    }
    public void SetLock()
    {
		int heroLevel = GameRunningData.LoadData (Pref_Key.Player_Level.ToString(), 1);
        if (Lock!=null)
            Lock.gameObject.SetActive(( openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel) || (openHeroLevel > 0 && heroLevel < openHeroLevel));
    }
    public override void OnClick()
    {
		int heroLevel = GameRunningData.LoadData (Pref_Key.Player_Level.ToString(), 1);
        // The level check comes first, so only one tip is shown. The group event fires only when
        // both checks pass.
        if (openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel) {
			(HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (string.Format (GlobalText.UnLockTips, DataManager.Levels.GetObject(openLevel).ZoneId_Index));
		} else if (openHeroLevel > 0 && heroLevel < openHeroLevel) {
			(HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (string.Format (GlobalText.UnLockTips2, openHeroLevel));
		} else {
			base.OnClick ();
		}
    }
}
