/*
 * One row of the mail list. It fills the labels, icon and unread marker from a MailBean. On click,
 * None and Entity mails open the detail panel, and any other type claims its attachment from the
 * server straight from the row. A successful claim grants the item locally, clears the cached mail
 * data and broadcasts refreshes for the mail list and the currency display.
 */
using UnityEngine;

public class MailItem : MonoBehaviour
{
    public MailBean _MailBean;
    public UILabel _Title;
    public UILabel _Content;
    public UILabel _SendTime;
    public Transform _Icon;
    public GameObject _New;


    public void InitData(MailBean _mailBean)
    {
        _MailBean = _mailBean;
        if (_mailBean.Type == Item_Type.None)
        {
            _Title.text = _MailBean.SendID;
            _Content.text = _MailBean.Title;
        }
        else if (_mailBean.Type == Item_Type.Entity)
        {
            _Title.text = _MailBean.SendID;
            _Content.text = _MailBean.Title;
        }
       else
        {
            _Title.text = _MailBean.Title;
            _Content.text = _MailBean.Content;
        }
        // Icon children are named "0" to "4" after the type value; any other value activates the
        // child named "-1".
        if ((int)_mailBean.Type > 4 || (int)_mailBean.Type < 0)
            _Icon.SetChildActive("-1");
        else
            _Icon.SetChildActive(((int)_mailBean.Type).ToString());
        _SendTime.text = getDeltaTimeStr();
        _New.SetActive(!_MailBean.IsChecked);
    }

    void OnClick()
    {
        if (_MailBean.Type == Item_Type.None)
        {
            // The checked flag is saved under MailIsCheck followed by the mail id, so id 12
            // appends "12" to the key.
            GameRunningData.SaveData(Pref_Key.MailIsCheck.ToString() + _MailBean.EmailID, true);
            _MailBean.IsChecked = true;
            _New.SetActive(false);
            (HudManager.Instance.OpenHud(HudType.PanelMailInfo, false, HudType.None, true).BaseWin as MailInfoUIControler).InitData(_MailBean);
        }
        else if(_MailBean.Type == Item_Type.Entity)
        {
            GameRunningData.SaveData(Pref_Key.MailIsCheck.ToString() + _MailBean.EmailID, true);
            _MailBean.IsChecked = true;
            _New.SetActive(false);
            (HudManager.Instance.OpenHud(HudType.PanelMailInfo, false, HudType.None, true).BaseWin as MailInfoUIControler).InitData(_MailBean);
        }
        else
        {
            ServerLogic.Instance.AcceptMailAward(UserAccount.Instance.UID, _MailBean.EmailID.ToString(), acceptMailAwardSuccess, acceptMailAwardFail);
        }
    }

    void acceptMailAwardSuccess(string _param)
    {
        Debug.Log(_param);
        if (_MailBean.Type != Item_Type.Entity)
        {
            Util.GetItem(_MailBean.Type, _MailBean.ExtraData, _MailBean.Amount, true, HudType.None);
            CollectInfoManager.GetkMail(_MailBean.Type.ToString() + "," + _MailBean.ExtraData + "," + _MailBean.Amount);
        }
        ServerLogic.Instance.serviceMailData = string.Empty;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
    }

    void acceptMailAwardFail(string _param)
    {
        Debug.Log(_param);
        (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.NetworkConnectionFailed);
    }

    string getDeltaTimeStr()
    {
        // Returns the largest nonzero unit of elapsed time. For example, 1 day 5 hours gives
        // "1天前", 2 hours 40 minutes gives "2小时前" and 90 seconds gives "1分钟前". Hours, Minutes and
        // Seconds are parts within the larger unit, not totals. If SendTime is later than server
        // time the parts are negative, so the seconds branch is reached.
        var _deltaTime = ServerTime.Instance.GetTime(false).Subtract(_MailBean.SendTime);

        if (_deltaTime.Days > 0)
        {
            return _deltaTime.Days + "天前";
        }
        if (_deltaTime.Hours > 0)
        {
            return _deltaTime.Hours + "小时前";
        }
        if (_deltaTime.Minutes > 0)
        {
            return _deltaTime.Minutes + "分钟前";
        }
        return _deltaTime.Seconds + "秒前";
    }
}
