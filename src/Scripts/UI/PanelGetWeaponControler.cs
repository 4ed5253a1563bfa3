/*
 * Shows a weapon's stats, icon and fragment count, then lists the ways to get its fragments.
 * InitUI stores the weapon and runs RefreshParameter then RefreshGetWays, and both read the stored
 * _weaponData, so InitUI must come first. RefreshGetWays walks the children of getWaysRoot in
 * hierarchy order and matches each one by name against a data table such as gifts, level rewards,
 * shops or slot data. It shows and stacks the entries that apply and wires each button to open the
 * matching screen. At most four ways are laid out, and most click handlers close this panel
 * through CloseOwn before opening the next one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelGetWeaponControler : BaseWin
{
    public UILabel weaponName;
    public UILabel weaponFragmentName;
    public Transform stars;
    public Transform starBg;
    public Transform weaponRoot;
    public Transform getWaysRoot;
    public UILabel attackText;
    public UILabel rangeText;
    public UILabel rateText;
    public UILabel features;
    public UILabel fighting;
    public UILabel fragmentCount;
    public Transform AttributeRestraint;

    /// <summary>
    /// Set by InitUI and read by both refreshes, the purchase callback and Invoke_GetWeapon; it is
    /// null until InitUI runs.
    /// </summary>
    private WeaponData _weaponData;


    public void InitUI(WeaponData _weaponData)
    {
        this._weaponData = _weaponData;

        RefreshParameter();
        RefreshGetWays();
    }

    private void RefreshParameter()
    {
        weaponName.text = _weaponData.Name;
        weaponFragmentName.text = _weaponData.Name;

        // The filled stars come from the weapon's current max star ID after conversion by
        // Util.GetWeaponHeroLevelID, while starBg uses MaxStar, so one layer draws earned stars
        // over the other's possible total.
        int starID = Util.GetCurMaxStarID(true, _weaponData.Id);
        starID = Util.GetWeaponHeroLevelID(starID);
        stars.SetChildActiveForStar(starID);
        starBg.SetChildActiveForStar(_weaponData.MaxStar);
        // Passes the attack type's enum name as text to pick the matching child of
        // AttributeRestraint.
        AttributeRestraint.SetChildActive(_weaponData.AttackType.ToString());

        attackText.text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData).ToString();
        int ammo = _weaponData.AmmoCapacity;
        // An ammo capacity of zero or below shows a fixed text instead of the computed ammo
        // figure.
        rangeText.text = ammo <= 0 ? "无限" : WeaponControler.Instance.GetCurDisplayFinalAmmo(_weaponData).ToString();
        rateText.text = WeaponControler.Instance.GetCurDisplayFinalRate(_weaponData).ToString();
        features.text = _weaponData.DisplayFeature;
        fighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true).ToString();
        int fragmentNum = FragmentUtils.GetWeaponFragment(_weaponData.Id);
        // Fills the GlobalText.LevelText template with the owned fragment count and FragmentTotal,
        // e.g. 12 owned and a total of 30 are passed as "12" and 30.
        fragmentCount.text = string.Format(GlobalText.LevelText, fragmentNum.ToString(), _weaponData.FragmentTotal);

        // Clears the previous icon before borrowing a new one, so repeated InitUI calls don't pile
        // icons under weaponRoot.
        weaponRoot.DestroyAllChild();
        Transform weapon = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
        weaponRoot.AttachChild(weapon, true);
        // Puts the icon at the root's origin at unit scale, whatever transform it had before it
        // was attached.
        weapon.localPosition = Vector3.zero;
        weapon.localScale = Vector3.one;
        weapon.GetComponent<Weapon>().updateUI(_weaponData, null);
        // In NGUI a higher depth draws later, so each sprite in the icon moves three steps up in
        // drawing order.
        UI2DSprite[] uiSprites = weapon.GetComponentsInChildren<UI2DSprite>();
        foreach (UI2DSprite sprite in uiSprites)
        {
            sprite.depth += 3;
        }
    }

    public void RefreshGetWays()
    {
        // Counts the ways shown so far; it sets each shown entry's vertical slot and stops the
        // loop at four.
        int wayCount = 0;
        // Level loot, shop and slot entries below are compared with fragmentID; the gift way
        // compares with the weapon ID itself.
        int fragmentID = FragmentUtils.GetFragmentIDByHeroMechID(_weaponData.Id);
        getWaysRoot.SetChildActive(String.Empty);

        // Children are handled in hierarchy order, so that order, not the number in each name,
        // decides which ways take the top slots when more than four apply.
        for (int i = 0; i < getWaysRoot.childCount; i++)
        {
            Transform trans = getWaysRoot.GetChild(i);
            if (trans.name.Equals("Lst_TuJing1"))
            {
                // 商店购买级武器
                List<GiftData> giftDatas = DataManager.GiftDatas.Objects;
                GiftData giftData = null;
                // Keeps gifts of Gift1Type 7 and Type 4 or 5 whose extra data is the weapon ID;
                // with several matches the last one in table order wins because the loop doesn't
                // break.
                foreach(GiftData gift in giftDatas)
                {
                    if(gift.Gift1Type == 7)
                    {
                        if(gift.Type == 5 || gift.Type == 4)
                        {
                            if (gift.Gift1ExtraData == _weaponData.Id)
                            {
                                giftData = gift;
                            }
                        }
                    }
                }
                if(giftData != null)
                {
                    trans.gameObject.SetActive(true);
                    // Slots are 46 units apart starting at y 68.5: counts 0, 1, 2 and 3 give 68.5,
                    // 22.5, -23.5 and -69.5.
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Gift;
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    // Clearing first stops handlers from stacking when the panel is refreshed for
                    // another weapon; without it one click would run several actions.
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        // BuyGiftSuccess is the success callback, so a completed purchase closes
                        // this panel and broadcasts the weapon ID.
                        GiftControler.Instance.ShowGiftDialog(giftData, BuyGiftSuccess, null);
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            else if (trans.name.Equals("Lst_TuJing3"))
            {
                //通缉令掉落
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData lvrd in DataManager.LevelRewads.Objects)
                {
                    // Keeps only rewards whose level has the wanted type and whose loot fragment
                    // equals fragmentID.
                    LevelData ld = DataManager.Levels.GetObject(lvrd.LevelId);
                    if (ld.Type != (int)Level_Type.Level_TJL)
                        continue;
                    if(lvrd.LootWeaponFragment == fragmentID)
                    {
                        levelRewardDatas.Add(lvrd);
                    }
                }
                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    // Only the first matching reward's level is used. The open flag compares its
                    // OpenLevel with the current level and is fixed when the handler is built, so
                    // progress made while the panel stays open isn't seen until RefreshGetWays
                    // runs again.
                    LevelData leveData = DataManager.Levels.GetObject(levelRewardDatas[0].LevelId);
                    int curLevel = GameRunningData.Instance.CurrLevel;
                    bool open = leveData.OpenLevel <= curLevel;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_TJL;
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        // The click first checks the level needed for the whole PanelTJL screen
                        // and, if it isn't reached, shows an unlock tip with that level's zone
                        // index, before looking at this level's open flag.
                        int needLevel = DataManager.HudCsvDatas.GetObject(HudType.PanelTJL.ToString()).OpenLevel;
                        if(GameRunningData.Instance.CurrLevel < needLevel)
                        {
                            SimpleDialog json = (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog);
                            json.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(needLevel).ZoneId_Index));
                            return;
                        }
                        if (open)
                        {
                            // Closes this panel, then opens the quest screen with the level ID and
                            // that ID modulo 100, e.g. 1203 gives 3.
                            CloseOwn();
                            (HudManager.Instance.OpenHud(HudType.PanelTJLQuest, false, HudType.None).BaseWin as QuestTJLUIControler).InitData(leveData.Id, leveData.Id % 100);
                        }
                        else
                        {
                            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog).ShowTips(GlobalText.LevelNotOpened);
                        }
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            else if (trans.name.Equals("Lst_TuJing4"))
            {
                //困难关掉落
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData lvrd in DataManager.LevelRewads.Objects)
                {
                    LevelData ld = DataManager.Levels.GetObject(lvrd.LevelId);
                    if (ld.Type != (int)Level_Type.Level_hard)
                        continue;
                    // Levels in locked zones are dropped, so a fragment found only in locked hard
                    // levels hides this way entirely.
                    if (Util.ZoneIsLock(ld.ZoneId))
                        continue;
                    if (lvrd.LootWeaponFragment == fragmentID)
                    {
                        levelRewardDatas.Add(lvrd);
                    }
                }
                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    int leveId = -1;
                    // Walks the matches in table order, keeping the latest level no higher than
                    // CurrLevel_Hard + 1; if the first match already lies beyond that, it is used.
                    // Example: matches 101, 105 and 110 with CurrLevel_Hard 104 give 105 with open
                    // true; with CurrLevel_Hard 50 they give 101 with open false.
                    for (int l = 0; l < levelRewardDatas.Count; l ++)
                    {
                        if (levelRewardDatas[l].LevelId > GameRunningData.Instance.CurrLevel_Hard + 1)
                        {
                            if (leveId == -1)
                                leveId = levelRewardDatas[l].LevelId;
                            break;
                        }
                        leveId = levelRewardDatas[l].LevelId;
                    }
                    LevelData leveData = DataManager.Levels.GetObject(leveId);
                    bool open = leveData.Id <= GameRunningData.Instance.CurrLevel_Hard + 1;
                    // The label fills the FragmentWay_HardLevel template with the chosen level's
                    // zone index.
                    trans.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_HardLevel, leveData.ZoneId_Index);
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        // Hard-level entries also need a normal-level progress of at least 10
                        // before the open flag is checked.
                        if(GameRunningData.Instance.CurrLevel < 10)
                        {
                            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog).ShowTips(GlobalText.HardLevelNotOpened);
                            return;
                        }
                        if (open)
                        {
                            CloseOwn();
                            (HudManager.Instance.OpenHud(HudType.PanelQuest, false, HudType.None).BaseWin as QuestUIControler).InitData(leveData);
                        }
                        else
                        {
                            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog).ShowTips(GlobalText.LevelNotOpened);
                        }
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }

            }
            else if (trans.name.Equals("Lst_TuJing5"))
            {
                //普通关掉落
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData lvrd in DataManager.LevelRewads.Objects)
                {
                    LevelData ld = DataManager.Levels.GetObject(lvrd.LevelId);
                    if (ld.Type != (int)Level_Type.Level_normal)
                        continue;
                    if (Util.ZoneIsLock(ld.ZoneId))
                        continue;
                    // Unlike the hard-level branch, this one also skips levels with non-positive
                    // IDs.
                    if (ld.Id <= 0)
                        continue;
                    if (lvrd.LootWeaponFragment == fragmentID)
                    {
                        levelRewardDatas.Add(lvrd);
                    }
                }
                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    int leveId = -1;
                    // Same selection as the hard branch but against CurrLevel + 1: with matches 3,
                    // 8 and 15 and CurrLevel 9 the limit is 10, so 8 is chosen and open is true.
                    for (int l = 0; l < levelRewardDatas.Count; l ++)
                    {
                        if (levelRewardDatas[l].LevelId > GameRunningData.Instance.CurrLevel + 1)
                        {
                            if (leveId == -1)
                                leveId = levelRewardDatas[l].LevelId;
                            break;
                        }
                        leveId = levelRewardDatas[l].LevelId;
                    }
                    LevelData leveData = DataManager.Levels.GetObject(leveId);
                    bool open = leveData.Id <= GameRunningData.Instance.CurrLevel + 1;
                    trans.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_NormalLevel, leveData.ZoneId_Index);
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        // No extra unlock gate here; only the open flag decides between the quest
                        // screen and the not-opened tip.
                        if (open)
                        {
                            CloseOwn();
                            (HudManager.Instance.OpenHud(HudType.PanelQuest, false, HudType.None).BaseWin as QuestUIControler).InitData(leveData);
                        }
                        else
                        {
                            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog).ShowTips(GlobalText.LevelNotOpened);
                        }
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            else if (trans.name.Equals("Lst_TuJing2"))
            {
                //是否可在商店购买
                bool hasInShop = false;
                List<ShopData> shopDataList = DataManager.ShopDatas.Objects;
                // The shop rotates by login day: the stored day, 1 by default, is folded into 1 to
                // 7, so day 9 gives (8 % 7) + 1 = 2 and shop type 402.
                int loginday = GameRunningData.LoadData<int>(Pref_Key.LoginDay.ToString(), 1);
                loginday = (loginday - 1) % 7 + 1;
                int shopType = 400 + loginday;
                foreach (ShopData sd in shopDataList)
                {
                    if (sd.Type == shopType && sd.Gift1Type == (int)Item_Type.WeaponFragment && sd.Gift1ExtraData == fragmentID)
                    {
                        hasInShop = true;
                    }
                }
                if (hasInShop)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop;
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        GameUIControler.m_pIns.InvokeOpenShopFragment();
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
                
                
            else if (trans.name.Equals("Lst_TuJing7"))
            {
                //是否可在商店购买
                bool hasInShop = false;
                List<ShopData> shopDataList = DataManager.ShopDatas.Objects;
                int loginday = GameRunningData.LoadData<int>(Pref_Key.LoginDay.ToString(), 1);
                // Same day folding as the fragment shop, but on the 500-based shop type.
                loginday = (loginday - 1) % 7 + 1;
                int shopType = 500 + loginday;
                foreach (ShopData sd in shopDataList)
                {
                    // This shop sells whole weapons, so the entry's extra data is matched to the
                    // fragment ID through Util.GetOriginalIDEqual instead of a direct comparison.
                    if (sd.Type == shopType && sd.Gift1Type == (int)Item_Type.Weapon && Util.GetOriginalIDEqual(sd.Gift1ExtraData, fragmentID))
                    {
                        hasInShop = true;
                    }
                }
                if (hasInShop)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop2;
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        GameUIControler.m_pIns.InvokeOpenShopWeapon();
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            else if (trans.name.Equals("Lst_TuJing6"))
            {
                //是否可由大转盘掉落
                List<SlotData> slotDatas = new List<SlotData>();
                foreach (SlotData sd in DataManager.SlotDatas.Objects)
                {
                    // Any slot entry of the weapon-fragment type whose extra data equals
                    // fragmentID makes this way visible; the collected list is only counted.
                    if (sd.Type == (int)Item_Type.WeaponFragment && sd.ExtraData == fragmentID)
                    {
                        slotDatas.Add(sd);
                    }
                }
                if (slotDatas != null && slotDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Slot;
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        // The slot screen needs current level 2; below that, the tip shows level
                        // 2's zone index.
                        if(GameRunningData.Instance.CurrLevel < 2)
                        {
                            SimpleDialog json = (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog);
                            json.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(2).ZoneId_Index));
                            return;
                        }
                        CloseOwn();
                        // Returns to the main screen before the slot panel is opened.
                        GameUIControler.m_pIns.CloseAllHudToMain();
                        HudManager.Instance.OpenHud(HudType.PanelSlot, true, HudType.Level_PanelMain);
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            else if(trans.name.Equals("Lst_TuJing8"))
            {
                //是否可在无尽商店购买
                bool hasInShop = false;
                List<ShopData> shopDataList = DataManager.ShopDatas.Objects;
                // Unlike the daily shops, the endless shop type is fixed and doesn't rotate with
                // the login day.
                int shopType = (int)ShopType_Single.EndlessUnlockWeapon;
                foreach (ShopData sd in shopDataList)
                {
                    if (sd.Type == shopType && sd.Gift1Type == (int)Item_Type.WeaponFragment && sd.Gift1ExtraData == fragmentID)
                    {
                        hasInShop = true;
                    }
                }
                if (hasInShop)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0f, 68.5f - wayCount * 46f, 0f);
                    wayCount ++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop3;
                    List<EventDelegate> OnClick = trans.GetComponent<UIButton>().onClick;
                    OnClick.Clear();
                    EventDelegate.Add(OnClick, delegate
                    {
                        if (GameRunningData.Instance.CurrLevel < DataManager.HudCsvDatas.GetObject(HudType.PanelEndLess.ToString()).OpenLevel)
                        {
                            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog).ShowTips(GlobalText.EndlessNotOpened);
                            return;
                        }
                        CloseOwn();
                        GameUIControler.m_pIns.CloseAllHudToMain();
                        // The endless panel opens first and the endless shop then opens on top of
                        // it.
                        HudManager.Instance.OpenHud(HudType.PanelEndLess, true, HudType.Level_PanelMain);
                        HudManager.Instance.OpenHud(HudType.PanelEndlessShop);
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            // Checked after each child, so once four ways are shown the remaining children keep
            // whatever state they had and aren't handled in this call.
            if (wayCount >= 4)
            {
                return;
            }
        }
    }

    private void BuyGiftSuccess(){
        CloseOwn();
        // Closes the panel, then broadcasts the weapon ID under WEAPON_BUY_SUCCESS for any
        // listeners.
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), _weaponData.Id);
    }

    public void Invoke_GetWeapon()
    {
        // Grants one copy of the weapon through Util.GetItem before the panel closes.
        Util.GetItem(Item_Type.Weapon, _weaponData.Id, 1, true, HudType.None);
        CloseOwn();
    }
}
