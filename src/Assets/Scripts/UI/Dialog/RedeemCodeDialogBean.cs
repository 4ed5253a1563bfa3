/*
 * Takes a redeem code from an input field and sends it to the server. On success, each awarded
 * item is granted and recorded before the base OK handling runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class RedeemCodeDialogBean : DialogBean
{
	public UIInput __input;

	public UILabel userNameTxt;

	public override Transform Show()
	{
		// DialogUIControl.Show can reuse this dialog object, so the old text is cleared on each
		// opening.
		userNameTxt.text = string.Empty;
		__input.value = string.Empty;
		return base.Show();
		
	}
	
	public override void OnOkClick()
	{
		string userName = __input.value;
		
		this.Invoke_Regist(userName.Trim());	
	}
	
	public override void OnCloseClick()
	{
		base.OnCloseClick();
	}
	
	
	/**
     * 发送兑换码请求
     */
	public void Invoke_Regist(string userName)
	{
		// An empty code only shows a tip and sends no request.
		if (userName.Equals(string.Empty))
		{
			SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
			simpleDialog.ShowTips(GlobalText.InputRedeemCode);
		}
		else
		{
			ServerLogic.Instance.GetRedeemCode(userName,  getRedeemCodeSuccess, getRedeemCodeFail);
		}
		
	}

	private void getRedeemCodeSuccess(string _param)
	{
        Debug.LogError(_param);
        // Each award is granted through Util.GetItem and recorded as "Type,ExtraData,Amount"; an
        // ENERGY award with extra data 0 and amount 5 gives "ENERGY,0,5".
        List<SlotData> list = JsonUtil.getAwardMap(_param);
        SlotData data;
        for (int i = 0; i < list.Count; i++)
        {
            data = list[i];
			Util.GetItem((Item_Type)data.Type, data.ExtraData, data.Amount, true, HudType.None);
            CollectInfoManager.UseRedeemCode(((Item_Type)data.Type).ToString() + "," + data.ExtraData + "," + data.Amount);
        }
		
		base.OnOkClick();
	}
	
	
	private void getRedeemCodeFail(string _param)
	{
        Debug.LogError(_param);
	}



}
