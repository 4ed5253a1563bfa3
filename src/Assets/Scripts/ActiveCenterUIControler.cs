/*
 * Shows server activities as horizontal pages and sends web-view callbacks on to other panels. On
 * enable it subscribes to the web-view broadcast and builds the pages from the response cached in
 * ServerLogic, requesting it only when the cache is empty. Each page is named by its index, so
 * centering, the arrow buttons and the tip children all work from the one integer currZoneID.
 * OnDisable releases the same message name and handler that OnEnable added.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ActiveCenterUIControler : BaseWin
{
    public Transform activityRoot;
    public List<ActiveCenterBean> activitys;
    UICenterOnChild centerChild;
    public int currZoneID;
    public Transform Tips;
    public Transform leftButton;
    public Transform rightButton;

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(string.Empty);
        Broadcast.BroadcastMsg.Instance.AddListener<string>(MSG_HUD.WEBVIEW_CALLBACK.ToString(), WebViewCallBack);
        CollectInfoManager.OrdinaryEvent("OpenActive", false);
        RefreshActive();
    }

    void RefreshActive()
    {
        if (string.IsNullOrEmpty(ServerLogic.Instance.serviceActiveData))
        {
            ServerLogic.Instance.GetActivityCenterInfo(activityCenterSuccess, activityCenterFail, false);
            return;
        }
        activityCenterSuccess(ServerLogic.Instance.serviceActiveData);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<string>(MSG_HUD.WEBVIEW_CALLBACK.ToString(), WebViewCallBack);
    }

    public void WebViewCallBack(string tContent)
    {
        if (string.IsNullOrEmpty(tContent))
            return;
        // The string "1" opens the big wheel and "4" the endless tower; other values are ignored.
        // Each one needs the player's current level to reach that panel's OpenLevel from the HUD
        // table; otherwise a tip is shown and this panel stays open.
        if (tContent.Equals(1.ToString()))  //BigWheel
        {
            if (GameRunningData.Instance.CurrLevel < DataManager.HudCsvDatas.GetObject(HudType.PanelBig_Wheel.ToString()).OpenLevel)
            {
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.BigWheelNotOpened);
                return;
            }
            CloseOwn();
            HudManager.Instance.OpenHud(HudType.PanelBig_Wheel, true, HudType.Level_PanelMain, true);
            return;
        }
        if (tContent.Equals(4.ToString()))    //无尽塔挑战
        {
            if(GameRunningData.Instance.CurrLevel < DataManager.HudCsvDatas.GetObject(HudType.PanelEndLess.ToString()).OpenLevel)
            {
                (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.EndlessNotOpened);
                return;
            }
            CloseOwn();
            HudManager.Instance.OpenHud(HudType.PanelEndLess, true, HudType.Level_PanelMain, true);
            return;
        }
    }

    void activityCenterSuccess(string _param)
    {
        activitys = JsonUtil.GetActiveCenterData(_param);

        // The loop runs from the end because detaching a child shifts the indices after it. Pages
        // are detached before Destroy because Destroy only takes effect later in the frame, and
        // until then FindChild would still find the old pages by their index names.
        for (int i = activityRoot.childCount - 1; i >= 0; i--)
        {
            var old = activityRoot.GetChild(i);
            old.parent = null;
            GameObject.Destroy(old.gameObject);
        }

        for (int i = 0; i < activitys.Count; i++)
        {
            var t = PoolManager.Instance.BorrowResource(PoolManager.ActivityScrollViewFilePath).transform;
            activityRoot.AttachChild(t, true);
            var tItem = t.GetComponent<ActiveCenterItem>();
            tItem.InitData(activitys[i]);
            // Pages sit 500 units apart on x, so page 2 is at x = 1000. The name is the index,
            // which OnCenterCallback parses back into currZoneID.
            t.localPosition = new Vector3(500 * i, 0.0f, 0.0f);
            t.name = i.ToString();
        }
        // One extra page from a second prefab goes after the activities at index activitys.Count.
        // With three activities it is named "3" and placed at x = 1500.
        var tAttached = PoolManager.Instance.BorrowResource(PoolManager.Activity2ScrollViewFilePath).transform;
        activityRoot.AttachChild(tAttached, true);
        tAttached.localPosition = new Vector3(500 * activitys.Count, 0.0f, 0.0f);
        tAttached.name = activitys.Count.ToString();

        // AddMissingComponent reuses the existing component on later refreshes.
        centerChild = activityRoot.gameObject.AddMissingComponent<UICenterOnChild>();
        centerChild.onCenter = OnCenterCallback;
        centerChild.springStrength = 5.0f;
    }

    void activityCenterFail(string _param)
    {
        (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
    }

    void OnCenterCallback(GameObject centeredObject)
    {
        currZoneID = int.Parse(centeredObject.name);
        Tips.SetChildActive(currZoneID.ToString());
        LeftRightRefresh();
    }

    public void LeftOnClick()
    {
        ScrallToZone(currZoneID - 1);
    }

    public void RightOnClick()
    {
        ScrallToZone(currZoneID + 1);
    }

    void LeftRightRefresh()
    {
        // The right arrow shows, mirrored by the -1 x scale, only while currZoneID is 0 or 1. A
        // zero scale hides a button.
        rightButton.localScale = currZoneID < 2 ? new Vector3(-1, 1, 1) : Vector3.zero;
        leftButton.localScale = currZoneID > 0 ? Vector3.one : Vector3.zero;
    }

    //切换到某一个活动礼包
    public void ScrallToZone(int zoneID)
    {
        // An id with no matching child, such as -1 from the left arrow on page 0, does nothing.
        // Calling OnCenterCallback directly updates currZoneID and the arrows at once.
        if (activityRoot.FindChild(zoneID.ToString()) != null)
        {
            activityRoot.FindChild(zoneID.ToString()).GetComponent<ActiveCenterItem>().ScrallToThis();
            OnCenterCallback(activityRoot.FindChild(zoneID.ToString()).gameObject);
        }
    }
}
