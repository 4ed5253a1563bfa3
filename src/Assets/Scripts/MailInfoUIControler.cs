/*
 * Shows one mail's detail and, on confirmation, tells the server the mail's award is accepted. On
 * success it clears the cached mail data, broadcasts a mail refresh and closes the panel. MailBean
 * is the mail record that JsonUtil.GetMailBean fills.
 */
using System;
using UnityEngine;

public class MailInfoUIControler : BaseWin
{
    public MailBean mailBean;
    public UILabel userName;
    public UILabel title;
    public UILabel content;
    public GameObject entityRoot;
    public Transform picShow;
    public UITextList textList;

    public void InitData(MailBean _mailbean)
    {
        mailBean = _mailbean;
        userName.text = UserAccount.Instance.UName;
        title.text = mailBean.Title;
        content.text = mailBean.Content;
        // Only entity-type mails show the picture area, and the child activated is the one named
        // by ExtraData.
        entityRoot.SetActive(mailBean.Type == Item_Type.Entity);
        if (mailBean.Type == Item_Type.Entity)
            picShow.SetChildActive(mailBean.ExtraData.ToString());
    }

    public void DeletMail()
    {
        ServerLogic.Instance.AcceptMailAward(UserAccount.Instance.UID, mailBean.EmailID.ToString(), acceptMailAwardSuccess, acceptMailAwardFail);
    }

    void acceptMailAwardSuccess(string _param)
    {
        // Emptying the cache makes the mail list fetch fresh data when it handles REFRESH_MAIL.
        ServerLogic.Instance.serviceMailData = string.Empty;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
        CloseOwn();
    }

    void acceptMailAwardFail(string _param)
    {
        (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.NetworkConnectionFailed);
    }
}

[Serializable]
public class MailBean
{
    public int EmailID;
    public string SendID;   //发送者ID
    public string ReceiveID;    //接收者ID
    public string Title;    //标题
    public string Content;   //内容
    public Item_Type Type { get; set; }  //道具类型
    public int ExtraData { get; set; }  //附加数据
    public int Amount { get; set; }  //数量
    public DateTime SendTime;   //发送时间
    public bool IsChecked = false; //是否查看
}
