/*
 * A window that lists the daily awards for the selected VIP tier, shows whether today's award can
 * be claimed, and drives the claim. OnEnable subscribes to group-button clicks and to the
 * PGIAPManager login callback, then calls UpdateData; OnDisable unsubscribes both. UpdateData
 * reads the saved received flag, works out eligibility, sets the button text, rebuilds the grid
 * through a coroutine and refreshes the tier prompts. A claim goes through OnDailyReceiveClick,
 * then Login, then LoginCallBack, then getDaily, and UpdateData runs again at the end. Received
 * flags are stored per tier in one saved Dictionary<int, bool> that DailyAwardsUI also reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DailyAwardsUIControler : BaseWin
{
    /// <summary>
    /// Tier 0 is always eligible, and any other value is cast to VIPFLAG. OnButtonClick changes it,
    /// and DialogDailyAward reads it.
    /// </summary>
    public int currVIPID;

    public UILabel ReceiveButton;

    public Transform dailyAwardBoxUIGrid;

    /// <summary>
    /// Indexed by tier from 0 to 4, so at least five entries are needed.
    /// </summary>
    public GameObject[] prompts;

    private bool _hasReceived;

    private bool _canReceive;

    void Awake()
    {
        // Reset only in Awake, so re-enabling the window keeps the last chosen tier.
        currVIPID = 0;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        MainButton.OnGroupButtonClick += OnButtonClick;

        PGIAPManager.loginCallBack += LoginCallBack;

        UpdateData();
    }

    public override void OnDisable()
    {
        base.OnDisable();

        MainButton.OnGroupButtonClick -= OnButtonClick;

        PGIAPManager.loginCallBack -= LoginCallBack;
    }

    public void UpdateData()
    {
        var dic = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
        if (dic == null)
        {
            dic = new Dictionary<int, bool>();
        }
        _hasReceived = false;
        // When the key is missing, TryGetValue leaves _hasReceived false, and the missing entry is
        // saved.
        if (!dic.TryGetValue(currVIPID, out _hasReceived))
        {
            dic[currVIPID] = _hasReceived;
            GameRunningData.Save(Pref_Key.DailyAward_HasReceived.ToString(), dic);
        }

        if (currVIPID == 0)
        {
            _canReceive = true;
        }
        else
        {
            // A non-zero tier is eligible only while GetVIPLeft reports more than zero.
            _canReceive = VipControler.Instance.GetVIPLeft((VIPFLAG)currVIPID) > 0;
        }

        if (_canReceive)
        {
            ReceiveButton.text = _hasReceived ? "明日领取" : "签到领取";
        }
        else
        {
            ReceiveButton.text = "领取奖励";
        }

        InitData();
        RefreshPrompts();
    }



    /// <summary>
    /// Holds the running build so a later rebuild or a close can stop it.
    /// </summary>
    IEnumerator curr;


    public void InitData()
    {
        // Stops the previous build so that quick tab switches do not start two builds in parallel.
        if (curr != null)
        {
            StopCoroutine(curr);
        }

        curr = InitDailyReward();
        StartCoroutine(curr);
    }

    IEnumerator InitDailyReward()
    {
        dailyAwardBoxUIGrid.DestroyAllChild();
        var _DailyAwardsDatas = DataManager.DailyAwardsDatas.Objects;
        foreach (var _DailyAwardsData in _DailyAwardsDatas)
        {
            // Keeps only this tier's records, so Id 205 belongs to tier 2.
            if (_DailyAwardsData.Id / 100 != currVIPID)
            {
                continue;
            }
            GameObject go =
                Resources.Load("Prefab/UI/DailyAwardsUI") as GameObject;

            GameObject _DailyAwardsUI = NGUITools.AddChild(dailyAwardBoxUIGrid.gameObject, go);
            // The component is added at runtime, and Init receives this controller so the slot
            // shows its markers.
            _DailyAwardsUI.AddComponent<DailyAwardsUI>();
            var dailyAwardsUI = _DailyAwardsUI.GetComponent<DailyAwardsUI>();
            dailyAwardsUI.Init(_DailyAwardsData, this, currVIPID);

            _DailyAwardsUI.SetActive(true);
        }


        // All slots are created before this point. The table is repositioned one frame later.
        yield return 0;

        dailyAwardBoxUIGrid.GetComponent<UITable>().repositionNow = true;
    }

    public void RefreshPrompts()
    {
        // The loop covers tiers 0 to 4 no matter which tier is selected.
        for (int i = 0; i < 5; i++)
        {
            var shouldShow = CanReceive(i);
            prompts[i].SetActive(shouldShow);
        }
    }

    /// <summary>
    /// A static version of the UpdateData checks for any tier. It returns true only when the award
    /// is unclaimed and the tier is eligible, and it also saves a missing entry.
    /// </summary>
    public static bool CanReceive(int vipId)
    {
        var dic = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
        if (dic == null)
        {
            dic = new Dictionary<int, bool>();
        }
        var hasReceived = false;
        var canReceive = false;
        if (!dic.TryGetValue(vipId, out hasReceived))
        {
            dic[vipId] = hasReceived;
            GameRunningData.Save(Pref_Key.DailyAward_HasReceived.ToString(), dic);
        }

        if (vipId == 0)
        {
            canReceive = true;
        }
        else
        {
            canReceive = VipControler.Instance.GetVIPLeft((VIPFLAG)vipId) > 0;
        }

        bool shouldShow = (!hasReceived && canReceive);
        return shouldShow;
    }

    public void OnDailyReceiveClick()
    {
        if (!_hasReceived && _canReceive)
        {
            // The result comes back through LoginCallBack.
            PGIAPManager.sharedInstance.Login();
        }
        else
        {
            // A tier that is not eligible opens the VIP window. In both cases the window then
            // closes.
            if (!_canReceive)
            {
                GameUIControler.m_pIns.InvokeOpenVIP();
            }
            CloseOwn();
        }
    }


    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)MainButton.MainButton_Type.DailyAwardsUIControler)
        {
            return;
        }
        // The button index is used directly as the tier id.
        currVIPID = which;
        UpdateData();
    }

    public void LoginCallBack(bool result)
    {
        // A failed login or an award already claimed does nothing.
        if (result && !_hasReceived)
        {
            DailyAwardsControler.Instance.getDaily(currVIPID);


            UpdateData();
        }
    }

    public override void CloseOwn()
    {
        // Stops any unfinished grid build before the base close.
        if (curr != null)
        {
            StopCoroutine(curr);
        }
        base.CloseOwn();
    }
}
