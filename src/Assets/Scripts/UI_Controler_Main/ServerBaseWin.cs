/*
 * Base window for screens that need a registered account. On enable it checks registration; for
 * unregistered users it fetches or reuses a random name and opens the name-editing dialog.
 * Subclasses override InitUserData and load their data only when it returns true. They override
 * RegistSuccess or RegistFail, which are bound to the registration broadcasts while the window is
 * enabled.
 */
using UnityEngine;

public class ServerBaseWin : BaseWin
{
    public virtual bool InitUserData()
    {
        if (!UserAccount.Instance.IsRegisted)
        {
            // The suggested name is cached in serviceUserData, so only the first attempt goes to
            // the server.
            if (string.IsNullOrEmpty(ServerLogic.Instance.serviceUserData))
            {
                ServerLogic.Instance.GetRndName(this.GetRndNameSuccess, this.GetRndNameFail, true);
            }
            else
            {
                this.GetRndNameSuccess(ServerLogic.Instance.serviceUserData);
            }
            return false;
        }
        return true;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        this.InitUserData();

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REGIST_SUCCESS.ToString(), this.RegistSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REGIST_FAIL.ToString(), this.RegistFail);
    }

    public override void OnDisable()
    {
        base.OnDisable();
         
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REGIST_SUCCESS.ToString(), this.RegistSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REGIST_FAIL.ToString(), this.RegistFail);
    }

    public virtual void RegistSuccess()
    { 
    }

    public virtual void RegistFail()
    { 
    }

    /// <summary>
    /// Logs the error and opens a connection error dialog whose callback closes all windows back to
    /// the main screen.
    /// </summary>
    public virtual void GetRndNameFail(string _param)
    {
        Debug.Log("getRndNameFail:" + _param);
        (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowConnectFail(GlobalText.ConnectFail, GameUIControler.m_pIns.CloseAllHudToMain);
    }

    public virtual void GetRndNameSuccess(string _param)
    {    
        ServerLogic.Instance.serviceUserData = _param;
        (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowEditName(_param);
    }
}
