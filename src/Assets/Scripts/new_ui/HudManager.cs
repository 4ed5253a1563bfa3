/*
 * Keeps a registry of hud panels (_allHuds) and the subset now shown (curOpenHuds), and moves
 * panels between ShowHudRoot and HideHudRoot. OpenHud reuses a registered panel or loads one,
 * parents it under ShowHudRoot and broadcasts OPEN_HUD. CloseHud undoes this, broadcasts CLOSE_HUD
 * and may reopen the panel it replaced. Awake must run before any open call, because it sets
 * Instance and registers the panels under StartHudRoot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class HudManager : MonoBehaviour
{
    public static HudManager Instance;
    public GameObject ShowHudRoot;
    public GameObject HideHudRoot;
    public GameObject StartHudRoot;

    public List<HudBase> _allHuds = new List<HudBase>();

    public List<HudBase> AllHuds
    {
        get { return _allHuds; }
    }
    public List<HudBase> curOpenHuds = new List<HudBase>();
    public List<HudBase> _curOpenHuds
    {
        get { return curOpenHuds; }
    }

    void Awake()
    {
        Instance = this;

        // Prebuilt panels start hidden but registered, so the first OpenHud of their type reuses
        // them instead of loading.
        HudBase[] huds = StartHudRoot.GetComponentsInChildren<HudBase>();
        foreach (HudBase hud in huds)
        {
            if (hud != null)
            {
                hud.gameObject.SetActive(false);
                if (!_allHuds.Contains(hud)) _allHuds.Add(hud);
            }
        }
    }
    /// <summary>
    /// 启动打开hud接口。
    /// </summary>
	public HudBase OpenHud(HudType hudType,bool forceLink = false, HudType lastHud = HudType.None,bool playAnim=true)
    {
        Util.ShowTime(string.Empty);

        HudBase hud = GetHud(hudType);

        if(hud==null)
        {
            // A type that is not registered loads by its name under Hud/: the loading panel comes
            // straight from Resources and others come through PoolManager; a failed load returns
            // null.
            GameObject hudPrefab = null;
            if(hudType==HudType.PanelLoading)
            {
                hudPrefab = GameObject.Instantiate(Resources.Load<GameObject>("Hud/" + hudType.ToString())) as GameObject;
            }
            else
            {
                hudPrefab = PoolManager.Instance.BorrowResource("Hud/" + hudType.ToString());
            }
            if (hudPrefab == null) return hud;
            hud = hudPrefab.GetComponent<HudBase>();
        }
        else
        {
            // A panel that is already open is returned unchanged, without running Init or Open
            // again.
            if (_curOpenHuds.Contains(hud)) return hud;
        }

        hud.gameObject.SetActive(true);
		hud.name = hudType.ToString();
        hud.Init(hudType);
        if (hud.hcd != null)
        {
            AudioManager.PlaySound(hud.hcd.OpenSound);
        }
        hud.AddLink = forceLink;
        if(forceLink)
        {
            hud.LastHud = lastHud;
            // The replaced panel is closed with activeClose false, so closing it does not reopen
            // its own parent.
            CloseHud(lastHud,false);
        }
        AddHud(hud);

        // Resetting the local transform places a panel that comes back from HideHudRoot or the
        // pool at the root's origin.
        hud.transform.parent = ShowHudRoot.transform;
        hud.transform.localPosition = Vector3.zero;
        hud.transform.localRotation = Quaternion.identity;
        hud.transform.localScale = Vector3.one;

        hud.Open(playAnim);
        _curOpenHuds.Add(hud);
        
        Broadcast.BroadcastMsg.Instance.Broadcast<HudType>(MSG_HUD.OPEN_HUD.ToString(),hud.HudType);
        
        Util.ShowTime("OpenHud" + hudType.ToString());
        return hud;
    }
    public bool CloseHud(HudType hudType,bool activeClose=true)
    {
        HudBase hud = GetHud(hudType);
        return CloseHud(hud,activeClose);
    }
    bool CloseHud(HudBase hud, bool activeClose = true)
    {
        if (hud == null) return false;
        if (!_curOpenHuds.Contains(hud)) return false;

        bool addLink = hud.AddLink;                 //子UI是否是被父UIオープン操作覆盖打开的
        HudType lastHud = hud.LastHud;              //如果子UI是被ActiveClose所和自身打开的，则需要重新打开这个子UI的父UI

        _curOpenHuds.Remove(hud);

        // Destroy-type panels leave the registry, so the next OpenHud of that type loads a new
        // one; Hide-type panels stay registered and wait under HideHudRoot.
        if (hud.HudDestroyType == HudDestroyType.Destroy)
        {
            RemoveHud(hud);
        }
        if (hud.HudDestroyType == HudDestroyType.Destroy)
        {
        }
        else if (hud.HudDestroyType == HudDestroyType.Hide)
        {
            hud.transform.parent = HideHudRoot.transform;
        }
        hud.Close(false);
        Broadcast.BroadcastMsg.Instance.Broadcast<HudType>(MSG_HUD.CLOSE_HUD.ToString(), hud.HudType);


        // Example: A is open and B opens with forceLink and lastHud A, which closes A. When B
        // closes through CloseOwn, A reopens with its own link, so closing A can reopen the panel
        // before it.
        if (addLink && activeClose && lastHud != HudType.None)
        {
            HudBase lastOpenHud = GetHud(lastHud);

            if (lastOpenHud == null)
            {
                OpenHud(lastHud, false, HudType.None,true);
            }
            else
            {
                OpenHud(lastHud, lastOpenHud.AddLink, lastOpenHud.LastHud,true);
            }
        }
        return true;
    }
    public HudBase GetHud(HudType hudType)
    {
        // Returns the first registered panel of the type, open or not; GetOpenHud searches only
        // open panels.
        foreach (HudBase hud in this._allHuds)
        {
            if (hud.HudType == hudType)
                return hud;
        }
        return null;
    }
    public HudBase GetOpenHud(HudType hudType)
    {
        foreach (HudBase hud in this._curOpenHuds)
        {
            if (hud.HudType == hudType)
                return hud;
        }
        return null;
    }

    public void AddHud(HudBase hud)
    {
        if (hud == null) return;
        if (this._allHuds == null)
        {
            this._allHuds = new List<HudBase>();
        }
        if (!this._allHuds.Contains(hud))
        {
            this._allHuds.Add(hud);
        }
    }
    void RemoveHud(HudBase hud)
    {
        if (hud == null) return;
        if (this._allHuds == null)
        {
            this._allHuds = new List<HudBase>();
        }
        this._allHuds.Remove(hud);
    }
    public void ClearHud()
    {
        // Loops over a copy because closing a Destroy-type panel removes it from _allHuds
        // mid-loop; activeClose false stops linked parents from reopening during the sweep.
        List<HudBase> hudWaitClear = new List<HudBase>();
        foreach (HudBase hud in this._allHuds)
        {
            if (hud == null) continue;
            hudWaitClear.Add(hud);
        }

        foreach (HudBase chide in hudWaitClear)
        {
            Instance.CloseHud(chide.HudType, false);
        }
        RemoveAllHuds();
    }
    public void RemoveAllHuds()
    {
        this._allHuds.Clear();
    }
    public void ClearHasHuds(HudLevelType levelType)
    {
        _curOpenHuds.Clear();
    }
    public HudBase GetTopLayerHud(bool containSimpleDialog = false)
    {
        // Only panels under ShowHudRoot count and simple dialogs are skipped. When Levels are
        // equal, the first panel found is kept; with no candidates the result is null.
        HudBase[] children = ShowHudRoot.GetComponentsInChildren<HudBase>();
        HudBase topLayerHud = null;
        foreach (HudBase child in children)
        {
            if (child.HudType == HudType.PanelSimpleDialog) continue;
            if (topLayerHud == null || child.Level > topLayerHud.Level)
            {
                topLayerHud = child;
            }
        }
        return topLayerHud;
    }
    /// <summary>
    /// 给定floor上的一个控件，返回该控件所在的Hud
    /// </summary>
    public HudBase GetCurrHud(GameObject go)
    {
        Transform trans = go.transform;
        while (true)
        {
            // The search begins at the parent, so a HudBase on go itself is never returned, and
            // reaching the scene root gives null.
            Transform parentTrans = trans.parent;
            if (parentTrans == null) break;
            if (parentTrans.GetComponent<HudBase>() == null)//not found hud ,so keep find
            {
                trans = parentTrans;
            }
            else
            {
                return parentTrans.GetComponent<HudBase>();
            }
        }
        return null;
    }
}
