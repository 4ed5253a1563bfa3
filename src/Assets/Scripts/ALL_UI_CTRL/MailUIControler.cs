/*
 * Shows the player's mail list from server JSON and keeps the raw JSON in
 * ServerLogic.serviceMailData, so reopening the panel can redraw without a request. Enabling the
 * window runs the base registration check through the overridden InitUserData, which loads mail
 * only once the account is registered. A later registration success or a REFRESH_MAIL broadcast
 * loads it again. Delete and accept-all both clear the cache before calling the server, so the
 * next RefreshMail fetches a fresh list instead of redrawing the old one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailUIControler : ServerBaseWin
{
    public Transform mailRoot;
    public Transform noMail;
    public List<MailBean> mails;

    /// <summary>
    /// Returns false without loading mail while the base class is still handling an unregistered
    /// account.
    /// </summary>
    public override bool InitUserData()
    {
        if (base.InitUserData())
        { 
            this.RefreshMail();
            return true;
        }
        return false;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        GameUIControler.SetTitle(string.Empty);

        // Accept-all success broadcasts this message, which is how the list reloads after rewards
        // are granted.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MAIL.ToString(), this.RefreshMail);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MAIL.ToString(), this.RefreshMail);
    }

    public override void RegistSuccess()
    {
        base.RegistSuccess();
        this.RefreshMail();
    }
     
    private void RefreshMail()
    {
        // An empty cache triggers a server request; otherwise the cached JSON is redrawn directly
        // through the success handler.
        if (string.IsNullOrEmpty(ServerLogic.Instance.serviceMailData))
        {
            ServerLogic.Instance.GetMailLst(UserAccount.Instance.UID, this.refreshMailLstSuccess, this.refreshMailLstFail, true);
        }
        else
        {
            refreshMailLstSuccess(ServerLogic.Instance.serviceMailData);
        }
    }

    private void refreshMailLstSuccess(string _mailJson)
    {   
        // Old rows are removed first so repeated refreshes do not stack items.
        this.mailRoot.DestroyAllChild();
        ServerLogic.Instance.serviceMailData = _mailJson;
        mails = JsonUtil.GetMailBean(_mailJson);

        for (int i = 0; i < mails.Count; ++i)
        {
            Transform itemTransform = PoolManager.Instance.BorrowResource(PoolManager.MailScrollViewFilePath).transform;
            this.mailRoot.AttachChild(itemTransform);

            MailItem item = itemTransform.GetComponent<MailItem>();
            // The checkbox state is kept locally for each mail under MailIsCheck plus its EmailID,
            // so EmailID 42 reads "MailIsCheck42". It defaults to unchecked.
            mails[i].IsChecked = GameRunningData.LoadData(Pref_Key.MailIsCheck.ToString() + mails[i].EmailID, false);
            item.InitData(mails[i]);
            // Rows are stacked 80 units apart going down, so the third mail (i = 2) sits at y =
            // -160.
            itemTransform.localPosition = new Vector3(0, -80 * i, 0);
        }

        this.noMail.gameObject.SetActive(mails.Count == 0);

        // Springs the scroll view's parent to its top offset so a refreshed list starts in view.
        SpringPanel.Begin(this.mailRoot.parent.gameObject, new Vector3(0f, 83f, 0f), 8f);
    }

    private void refreshMailLstFail(string _err)
    {
        this.mailRoot.DestroyAllChild();
        this.noMail.gameObject.SetActive(true);

        (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NetworkConnectionFailed);
    }

    public void DeleteAllCheckedMail()
    {
        // Only checked mails of type None or Entity are sent. Each ID is followed by a semicolon,
        // so IDs 12 and 15 become "12;15;".
        string allEmailId = string.Empty;
        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i].IsChecked)
            {
                if (mails[i].Type == Item_Type.None || mails[i].Type == Item_Type.Entity)
                {
                    allEmailId += mails[i].EmailID.ToString() + ";";
                }
            }
        }

        // The cache is cleared before the call so the RefreshMail in the success handler fetches
        // the updated list.
        ServerLogic.Instance.serviceMailData = string.Empty;
        ServerLogic.Instance.DeleteMail(UserAccount.Instance.UID, allEmailId, this.deleteAllMailLstSuccess, this.deleteAllMailLstFail);    
    }

    private void deleteAllMailLstSuccess(string _mailJson)
    {
        this.RefreshMail();
    }

    private void deleteAllMailLstFail(string _err)
    {
        this.mailRoot.DestroyAllChild();
        this.noMail.gameObject.SetActive(true);
    }

    public void AcceptAllMailAward()
    {
        // Collects every mail whose type is neither None nor Entity, meaning the mails that carry
        // an item to grant. No request is made when there is none.
        string list = string.Empty;
        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i].Type != Item_Type.None && mails[i].Type != Item_Type.Entity)
            {
                list += mails[i].EmailID.ToString() + ";";
            }
        }

        if (!list.Equals(string.Empty))
        {
            ServerLogic.Instance.serviceMailData = string.Empty;
            ServerLogic.Instance.AcceptMailAward(UserAccount.Instance.UID, list, this.acceptAllMailAwardSuccess, this.acceptAllMailAwardFail);
        }
    }

    private void acceptAllMailAwardSuccess(string _mailJson)
    {
        try
        {
            // The response is split on '|' and its second part is read as a semicolon-separated ID
            // list. Only those mails' items are granted locally and logged. If anything here
            // throws, granting stops and the refresh below still runs.
            int[] _succeedIdArray = Util.GetIntArrayFromString(_mailJson.Split('|')[1], ';');
            foreach (int _id in _succeedIdArray)
            {
                for (int i = 0; i < mails.Count; i++)
                {
                    MailBean mail = mails[i];
                    if (_id == mail.EmailID && mail.Type != Item_Type.None && mail.Type != Item_Type.Entity)
                    {
                        Util.GetItem(mail.Type, mail.ExtraData, mail.Amount, true, HudType.None);
                        CollectInfoManager.GetkMail(mail.Type.ToString() + "," + mail.ExtraData + "," + mail.Amount);
                    }
                }
            }

        }
        catch { }
         
        // Clearing the cache and then broadcasting REFRESH_MAIL makes this window refetch.
        // REFRESH_GOLD_AND_GEM updates the currency displays.
        ServerLogic.Instance.serviceMailData = string.Empty;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString()); 
    }

    private void acceptAllMailAwardFail(string _err)
    {
    }
}
