/*
 * Drives the main slot panel. It shows the reward earned after every ten draws, sets the prices on
 * the one-draw and ten-draw buttons, and charges gems before it opens the result panel.
 * Invoke_OnSlot and Invoke_TenSlot pay through SubGoldAndGem, increase the saved draw counters and
 * open PanelSlotResaultControler, which reads those counters to pick results. When that panel
 * finishes revealing, it broadcasts REFRESH_SLOT_REWARD with the draw count. RefreshSlotCount then
 * updates the saved progress, grants the reward at ten and calls RefreshRewardUI. Listeners are
 * added in OnEnable and released in OnDisable, so refreshes reach the panel only while it is
 * enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PanelSlotControler : BaseWin {

    public UILabel oneSlotBtText;
    public UILabel tenSlotBtText;
   
    public UILabel reward_text;
    public UILabel reward_progress;
    public UILabel reward_count;
    public UISlider reward_slider;
    public Transform rewardHero_iconRoot;
    public Transform rewardWeapon_iconRoot;
    public Transform rewardWeapon_iconRoot2;

    public Transform reward_name;
    public GameObject m_SlotPrompt;

    /// <summary>
    /// Reward row chosen by RefreshRewardUI. IeRefreshSlotCount grants it and Invoke_OpenInfo opens
    /// it, so both need RefreshRewardUI to have run first, which Init does.
    /// </summary>
    SlotData mFinalReward;

    /// <summary>
    /// Base table Id for the progress reward. RefreshRewardUI also derives a per-claim Id from it:
    /// this value times 100, plus the claim count, plus one.
    /// </summary>
    int rewardSlotId = 12;

    #region  

    public override void Init()
    {
        RefreshRewardUI();
    }

    public override void OnEnable()
    {
        // These broadcasts come from the result panel (REFRESH_SLOT_REWARD), from currency changes
        // such as SubGoldAndGem (REFRESH_GOLD_AND_GEM) and from the one-draw handler below
        // (REFRESH_SLOT_TIME).
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_SLOT_REWARD.ToString(), RefreshSlotCount);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetPrompt);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshRewardUI);
        GameUIControler.SetTitle(GlobalText.Slot);

    }
    public override void OnDisable()
    {

        // Each release matches an AddListener in OnEnable by key and handler, so a disabled panel
        // stops receiving refreshes.
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_SLOT_REWARD.ToString(), RefreshSlotCount);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), SetPrompt);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshRewardUI);
    }

    /// <summary>
    /// Deducts both currencies only when Util.CanBuy allows the pair. Otherwise it opens the
    /// buy-gems dialog and returns false, and callers must stop on false. A successful charge
    /// broadcasts REFRESH_GOLD_AND_GEM, which re-runs SetPrompt. Free draws pass zero gems.
    /// </summary>
    public bool SubGoldAndGem(int Gold, int Gem)
    {
        if (Util.CanBuy(Gold, Gem))
        {
            GameRunningData.Instance.GoldSize -= Gold;
            GameRunningData.Instance.GemSize -= Gem;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            return true;
        }
        else
        {
            DialogUIControl.ShowBuyGemsDialog(true, Gold, Gem);
            return false;
        }

    }

    /// <summary>
    /// Rebuilds the reward display. It picks the reward row, shows its hero or weapon icon with
    /// stars, shows a second fixed weapon icon, then fills the progress bar, the text and the
    /// button prices.
    /// </summary>
    public void RefreshRewardUI()
    {
        // With rewardSlotId 12 and a stored SlotRewardCount of 2, this looks for row Id 1203. If
        // that row is missing, the base row with Id 12 is used instead.
        int slotId = rewardSlotId * 100 + GameRunningData.LoadData<int>(Pref_Key.SlotRewardCount.ToString(), 0) + 1;

        SlotData _baseData = null;
        SlotData _data = null;

        // One pass finds both the base row and the per-claim row. If several rows share an Id, the
        // last one wins.
        foreach (SlotData slot in DataManager.SlotDatas.Objects)
        {
            if (slot.Id == rewardSlotId)
            {
                _baseData = slot;
            }

            if (slot.Id == slotId)
            {
                _data = slot;
            }
        }

        if (_data != null)
        {
            mFinalReward = _data;
        }
        else
        {
            mFinalReward = _baseData;
        }


        string curRewardName = string.Empty;
        int rewardId = 0;
        // Types 6 and 2 take the hero branch; every other type is shown as a weapon.
        if (mFinalReward.Type == 6 || mFinalReward.Type == 2)
        {
            HeroData hero = DataManager.GetBaseHeroData(mFinalReward.ExtraData);
            // Only one of the two icon parents is active at a time, so each branch sets both.
            rewardWeapon_iconRoot.parent.gameObject.SetActive(false);
            rewardHero_iconRoot.parent.gameObject.SetActive(true);
            Util.ShowHero(hero, hero.FavoriteWeaponID, rewardHero_iconRoot, false);
            curRewardName = hero.Name;
            rewardId = hero.Id;


            // The star count is DefaultStar, except that a hero not yet owned with DefaultStar of
            // 1 or less shows no stars. An owned hero always gets DefaultStar back.
            int starToShow = hero.DefaultStar;
            if (starToShow <= 1)
            {
                starToShow = 0;
            }

            if (Util.IsHaveHero(hero.Id))
            {
                starToShow = hero.DefaultStar;
            }

            rewardHero_iconRoot.parent.Find("Quality/Star").SetChildActiveForStar(starToShow);
        }
        else
        {
            WeaponData weapon = DataManager.GetBaseWeaponData(mFinalReward.ExtraData);
            GameObject _icon = PoolManager.Instance.BorrowResource(weapon.IconPrefab);
            rewardWeapon_iconRoot.parent.gameObject.SetActive(true);
            rewardHero_iconRoot.parent.gameObject.SetActive(false);
            // Old children are removed before the new icon is attached, so repeated refreshes do
            // not stack icons.
            rewardWeapon_iconRoot.DestroyAllChild();
            rewardWeapon_iconRoot.AttachChild(_icon.transform, true);
            _icon.transform.localScale = Vector3.one;

            _icon.GetComponent<Weapon>().updateUI(weapon);
            // Raising each sprite's depth by 4 draws the borrowed icon above the panel's own
            // widgets.
            foreach (UI2DSprite sprite in _icon.GetComponentsInChildren<UI2DSprite>())
            {
                sprite.depth += 4;
            }

            curRewardName = weapon.Name;
            rewardId = weapon.Id;

            // Same star rule as the hero branch: DefaultStar of 1 or less shows nothing unless the
            // weapon is owned.
            int starToShow = weapon.DefaultStar;
            if (starToShow <= 1)
            {
                starToShow = 0;
            }

            if (Util.IsHaveWeapon(weapon.Id))
            {
                starToShow = weapon.DefaultStar;
            }

            rewardWeapon_iconRoot.parent.Find("Quality/Star").SetChildActiveForStar(starToShow);
        }

        // The second weapon slot shows the weapon with base Id 59 whatever mFinalReward is. It
        // uses the same icon and depth steps, but stars skip the ownership check.
        WeaponData weaponaa = DataManager.GetBaseWeaponData(59);
        GameObject _icona = PoolManager.Instance.BorrowResource(weaponaa.IconPrefab);
        rewardWeapon_iconRoot2.parent.gameObject.SetActive(true);
        rewardWeapon_iconRoot2.DestroyAllChild();
        rewardWeapon_iconRoot2.AttachChild(_icona.transform, true);
        _icona.transform.localScale = Vector3.one;

        _icona.GetComponent<Weapon>().updateUI(weaponaa);
        foreach (UI2DSprite sprite in _icona.GetComponentsInChildren<UI2DSprite>())
        {
            sprite.depth += 4;
        }
        int starToShow2 = weaponaa.DefaultStar;
        if (starToShow2 <= 1)
        {
            starToShow2 = 0;
        }
        rewardWeapon_iconRoot2.parent.Find("Quality/Star").SetChildActiveForStar(starToShow2);

         




        // SlotCount is the progress toward the next reward. For example, 3 gives a slider value of
        // 0.3, a progress label of 3 and 10 - 3 = 7 draws remaining in the text.
        int curSlotTime = GameRunningData.LoadData<int>(Pref_Key.SlotCount.ToString(), 0);
        reward_slider.value = curSlotTime / 10f;

        // Types 6 and 7 use SlotRewardText and all other types use SlotRewardFragText. Both
        // receive the remaining draws, the reward name and the amount as arguments 0, 1 and 2.
        if (mFinalReward.Type == 6 || mFinalReward.Type == 7)
        {
            reward_text.text = string.Format(GlobalText.SlotRewardText, (10 - curSlotTime).ToString(), curRewardName, mFinalReward.Amount.ToString());
        }
        else
        {
            reward_text.text = string.Format(GlobalText.SlotRewardFragText, (10 - curSlotTime).ToString(), curRewardName, mFinalReward.Amount.ToString());
        }
        reward_count.text = "/" + 10; 
        reward_progress.text = curSlotTime.ToString();

        // Activates the child of reward_name whose name is the reward's hero or weapon Id.
        reward_name.SetChildActive(rewardId.ToString());

        // A price of 0 shows a fixed text instead of the number. The ten-draw button and the
        // result panel's button follow the same rule.
        if (SlotControler.OneSlotGem == 0)
            oneSlotBtText.text = "免费";
        else
            oneSlotBtText.text = SlotControler.OneSlotGem.ToString();

        if (SlotControler.TenSlotGem == 0)
            tenSlotBtText.text = "免费";
        else
            tenSlotBtText.text = SlotControler.TenSlotGem.ToString();

        SetPrompt();
    }

    /// <summary>
    /// Reached through the REFRESH_SLOT_REWARD broadcast, carrying the number of draws just
    /// revealed. The work is deferred to a coroutine so it can wait first.
    /// </summary>
    public void RefreshSlotCount(int _count)
    {
        StartCoroutine(IeRefreshSlotCount(_count));
    }


    public void SetPrompt()
    {
        // The prompt marker is shown whenever the player can pay the ten-draw gem price.
        m_SlotPrompt.SetActive(Util.CanBuy(0, SlotControler.TenSlotGem));
    }

    public IEnumerator IeRefreshSlotCount(int _count)
    {
        yield return new WaitForSeconds(0.8f);

        int curSlotTime = GameRunningData.LoadData<int>(Pref_Key.SlotCount.ToString(), 0);
        int curSlotRewardTime = GameRunningData.LoadData<int>(Pref_Key.SlotRewardCount.ToString(), 0);
        // Example: a stored SlotCount of 7 plus a ten-draw of 10 gives 17. That reaches 10, grants
        // mFinalReward and saves 7. SlotRewardCount is incremented in memory on every call but
        // saved only when a reward is granted, so it counts claims and moves RefreshRewardUI on to
        // the next row Id.
        curSlotTime += _count;
        curSlotRewardTime += 1;

        if (curSlotTime >= 10)
        {
            Util.GetItem((Item_Type)(mFinalReward.Type), mFinalReward.ExtraData, mFinalReward.Amount);
            curSlotTime -= 10;
            GameRunningData.SaveData(Pref_Key.SlotRewardCount.ToString(), curSlotRewardTime);
        }

        GameRunningData.SaveData(Pref_Key.SlotCount.ToString(), curSlotTime);

        // Refreshing last shows the new counters and picks the reward row for the next claim.
        RefreshRewardUI();
    }

    #endregion

    #region  Invoke  Function

    /// <summary>
    /// Ignores the tap while the result panel is still revealing, then charges the one-draw price.
    /// Order matters: the result panel's Init reads OneSlotCount before it is incremented below, so
    /// the very first draw looks for row Id 1101 (11 * 100 + 0 + 1).
    /// </summary>
    public void Invoke_OnSlot()
    {
        HudBase _panelSlotResult = HudManager.Instance.GetHud(HudType.PanelSlotResult);
        if (_panelSlotResult != null)
        {
            if ((_panelSlotResult.BaseWin as PanelSlotResaultControler).isSloting)
                return;
        }
        if (!SubGoldAndGem(0, SlotControler.OneSlotGem))
        {
            return;
        }

        if (SlotControler.OneSlotGem == 0)
        {
            // A free draw saves the current server time, divided from milliseconds into seconds,
            // under FreeSlot_One_New. It then schedules a push with FreeSlotOneTime divided by 60
            // as its delay argument.
            GameRunningData.SaveData(Pref_Key.FreeSlot_One_New.ToString(), DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000);

            CallJavaManager.Instance.SetPushTime(0, SlotControler.FreeSlotOneTime / 60, "贩卖机可免费抽取", "贩卖机老板免费发票喽，特等奖【荒雷湮灭质子炮】！");

        }

        MedalControler.RefreshCountDailyTask(9, 1);

        (HudManager.Instance.OpenHud(HudType.PanelSlotResult).BaseWin as PanelSlotResaultControler).Init(true);

        int curNumber = GameRunningData.LoadData<int>(Pref_Key.OneSlotCount.ToString(), 0) + 1;
        GameRunningData.SaveData(Pref_Key.OneSlotCount.ToString(), curNumber);
        // REFRESH_SLOT_TIME refreshes this panel's reward UI and the result panel's button text,
        // since a free draw may change the one-draw price.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());
        CollectInfoManager.Slot_FreeSlotComplete(curNumber.ToString());
    }

    /// <summary>
    /// Same flow as Invoke_OnSlot, but with the ten-draw price and TenSlotCount, and no free-draw
    /// timestamp, push or REFRESH_SLOT_TIME broadcast. TenSlotCount is likewise read by the result
    /// panel's Init before it is incremented here.
    /// </summary>
    public void Invoke_TenSlot()
    {
        HudBase _panelSlotResult = HudManager.Instance.GetHud(HudType.PanelSlotResult);
        if (_panelSlotResult != null)
        {
            if ((_panelSlotResult.BaseWin as PanelSlotResaultControler).isSloting)
                return;
        }
        if (!SubGoldAndGem(0, SlotControler.TenSlotGem))
        {
            return;
        }
        MedalControler.RefreshCountDailyTask(9, 1);
        (HudManager.Instance.OpenHud(HudType.PanelSlotResult).BaseWin as PanelSlotResaultControler).Init(false);
        int curNumber = GameRunningData.LoadData<int>(Pref_Key.TenSlotCount.ToString(), 0) + 1;
        GameRunningData.SaveData(Pref_Key.TenSlotCount.ToString(), curNumber);
        CollectInfoManager.Slot_SlotComplete(curNumber.ToString());
    }

    /// <summary>
    /// Opens the hero or weapon info panel for mFinalReward, using the same type split as
    /// RefreshRewardUI. If the Id matches no data, nothing opens.
    /// </summary>
    public void  Invoke_OpenInfo()
    {
        if (mFinalReward.Type == 6 || mFinalReward.Type == 2)
        {
            HeroData hero = DataManager.GetBaseHeroData(mFinalReward.ExtraData);
            if (hero == null) { return; }
            PanelHeroInfoControler curWin = HudManager.Instance.OpenHud(HudType.PanelHeroInfo).BaseWin as PanelHeroInfoControler;
            curWin.InitUI(hero);
        }
        else
        {
            WeaponData wep = DataManager.GetBaseWeaponData(mFinalReward.ExtraData);
            if (wep == null) { return; }
            PanelWeaponInfoControler curWin = HudManager.Instance.OpenHud(HudType.PanelWeaponInfo).BaseWin as PanelWeaponInfoControler;
            curWin.InitUI(wep);
        }
    }

    public void Invoke_CloseWeaponInfo()
    {

    }

    public void Invoke_CloseHeroInfo()
    {

    }
    #endregion

}
