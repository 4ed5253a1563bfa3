/*
 * Collects a player name, checks it locally and registers it with the server. OK trims the input
 * and hands it to Invoke_Regist, which calls ServerLogic.Regist only when every local check
 * passes. The registSuccess and registFail callbacks report through a SimpleDialog tip. Random
 * names arrive from the server in batches into nameLst, and Invoke_RndUserName hands them out one
 * per call, fetching a new batch when the list is empty. Closing broadcasts REGIST_FAIL and
 * returns to the main HUD.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class EditNameDialogBean : DialogBean
{
    public UIInput __input;

    public UILabel userNameTxt;

    /// <summary>
    /// Holds server-suggested names; each Invoke_RndUserName call consumes and removes the first
    /// entry.
    /// </summary>
    private IList<string> nameLst = new List<string>();

    public override Transform Show()
    {
        return base.Show();

    }

    public override void OnOkClick()
    {
        string userName = __input.value;

        // Trim removes only outer spaces, so an inner space still reaches the space check.
        this.Invoke_Regist(userName.Trim());

    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REGIST_FAIL.ToString());
        GameUIControler.m_pIns.CloseAllHudToMain();
    }





    /**
     * 发送注册请求
     */
    public void Invoke_Regist(string userName)
    {
        // Checks run in order and stop at the first failure: empty, longer than 8 characters,
        // containing a space, all digits. For example, "12345" passes the first three and is
        // rejected as all digits.
        if (userName.Equals(string.Empty))
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NameIsNull);
        }
        else if (userName.Length > 8)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NameIsToLong);
        }
        else if (userName.Contains(" "))
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NameHasSpace);
        }
        else if (isAllNum(userName))
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NameIsAllNum);
        }
        else
        {
            ServerLogic.Instance.Regist(userName, string.Empty, registSuccess, registFail);
        }

    }

    /// <summary>
    /// Counts a character as a digit when its byte value is 48 to 57, the codes of '0' to '9'. An
    /// empty string returns true, but Invoke_Regist rejects empty names before calling this.
    /// </summary>
    private bool isAllNum(string _str)
    {
        for (int i = 0; i < _str.Length; i++)
        {
            byte curb = (byte)_str[i];
            if (curb < 48 || curb > 57)
            {
                return false;
            }
        }
        return true;
    }

    /**
     * 重新获取随机名字
     */
    public void Invoke_RndUserName()
    {
        // Example: after a batch of three names, three calls fill the label and the input with
        // each name in turn, and the fourth call asks the server for more.
        if (nameLst.Count <= 0)
        {
            ServerLogic.Instance.GetRndName(getRndNameSuccess, getRndNameFail, true);
        }
        else
        {
            userNameTxt.text = nameLst[0];

            __input.value = nameLst[0];
            nameLst.RemoveAt(0);
        }
    }

    private void registSuccess(string _param)
    {
        // The response is split on '|' and its second part is parsed as JSON, so "x|{...}" yields
        // "{...}".
        JsonData json = JsonMapper.ToObject(_param.Split('|')[1]);
        UserAccount.Instance.RegistSuccess(json);

        SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
        simpleDialog.ShowTips(GlobalText.RegistSuccess);

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REGIST_SUCCESS.ToString());
        // The base OK handling runs only here, so a rejected or failed registration never reaches
        // it.
        base.OnOkClick();

    }

    private void registFail(string _param)
    {
        int code = JsonUtil.GetErrorCode(_param);
        // Codes -10, -11 and -12 map to the name-taken, format and disallowed-name tips; 0 and any
        // other code both show the network failure tip.
        if (code == -10)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NameHasUsed);
        }
        else if (code == -11)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.FormatError);
        }
        else if (code == -12)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NameIsDisharmony);
        }
        else if (code == 0)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NetworkConnectionFailed);
        }
        else
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NetworkConnectionFailed);
        }

    }

    public void getRndNameSuccess(string _param)
    {
        // Expects the same "prefix|json" form as registSuccess and reads its "u_name" array. The
        // whole response is kept on ServerLogic before parsing. ShowEditName also passes a raw
        // response string here.
        ServerLogic.Instance.serviceUserData = _param;
        string cmd = _param.Split('|')[1];
        JsonData nameObj = JsonMapper.ToObject(cmd)["u_name"];
        if (nameObj != null && !nameObj.Equals(string.Empty))
        {
            nameLst.Clear();

            for (int i = 0; i < nameObj.Count; i++)
            {
                nameLst.Add(nameObj[i].ToString());
            }

            // Shows the first name of the fresh batch right away.
            Invoke_RndUserName();
        }
    }

    private void getRndNameFail(string _param)
    {
        SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
        simpleDialog.ShowTips(GlobalText.NetworkConnectionFailed);
    }
}
