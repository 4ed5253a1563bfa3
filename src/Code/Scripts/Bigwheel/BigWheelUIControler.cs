/*
 * Hosts the BigWheel in a server-backed panel. Once the base class reports user data ready, at
 * init or after registration, it loads the prize list, using the cached ServerLogic response when
 * there is one. Only a list of exactly 12 slots is accepted, matching the wheel's 30-degree
 * layout. Any other result clears the cache and shows a connection failure that closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BigWheelUIControler : ServerBaseWin
{
    public BigWheel mainSlot;
    public override bool InitUserData()
    {
        CollectInfoManager.OrdinaryEvent("OpenBigWheel", false);
        if (base.InitUserData())
        {
            RefreshData();
            return true;
        }
        return false;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(string.Empty);
    }
    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void RegistSuccess()
    {
        base.RegistSuccess();
        RefreshData();
    }

    void RefreshData()
    {
        if (string.IsNullOrEmpty(ServerLogic.Instance.serviceBigWheelData))
        {
            ServerLogic.Instance.GetPKInfo(initPKinfoSuccess, initPKinfoFail, false);
            return;
        }
        initPKinfoSuccess(ServerLogic.Instance.serviceBigWheelData);
    }

    void initPKinfoSuccess(string _pkJson)
    {
        // Caching before the check lets RefreshData skip the request next time; the failure branch
        // empties the cache again.
        ServerLogic.Instance.serviceBigWheelData = _pkJson;
        List<SlotData> _slotDatas = JsonUtil.GetSlotData(_pkJson);
        if (_slotDatas != null && _slotDatas.Count == 12)
        {
            mainSlot.InitUI(_slotDatas);

            Util.OpenGuide(105);
        }
        else
        {
            ServerLogic.Instance.serviceBigWheelData = string.Empty;
            initPKinfoFail("解析失败");
            (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
        }
    }

    void initPKinfoFail(string _err)
    {
        Debug.LogError(_err);
        (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
    }

    public override void CloseOwn()
    {
        // Closing is refused while the wheel spins or waits for the server, so the panel stays
        // open until the draw completes.
        if (mainSlot.scrollFlag)
            return;
        if (mainSlot.requestFlag)
            return;
        base.CloseOwn();
    }
}
