/*
 * Shows one hero's fragment count and a short list of ways to get more fragments for that hero.
 * InitUI stores the hero first; RefreshParameter then fills the name, the count label and a pooled
 * hero icon. RefreshGetWays walks the prefab's fixed way entries and matches each child by name to
 * a data table: gifts, TJL levels, hard levels, normal levels, the fragment shop or slot rows. An
 * entry is shown only when its table has a match for this hero or its fragment; it then gets a
 * label, a place in a vertical stack of at most four, and a fresh click handler. Clicks open other
 * panels, and a successful gift purchase closes this one and broadcasts the hero id.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class PanelGetHeroControler : BaseWin
{
    public Transform heroRoot;
    public Transform getWaysRoot;

    public UILabel heroFragmentName;
    public UILabel fragmentCount;

    /// <summary>
    /// Hero shown by the panel. InitUI sets it, and every refresh and click handler reads it, so
    /// InitUI must run before RefreshGetWays is called on its own.
    /// </summary>
    private HeroData mHeroData;

    public void InitUI(HeroData heroData)
    {
        mHeroData = heroData;

        RefreshParameter();
        RefreshGetWays();
    }

    private void RefreshParameter()
    {
        heroFragmentName.text = mHeroData.Name;
        // Owned fragments are formatted against FragmentTotal with the LevelText pattern, for
        // example 12 owned out of 30.
        int cnt = FragmentUtils.GetHeroFragment(mHeroData.Id);
        fragmentCount.text = string.Format(GlobalText.LevelText, cnt.ToString(), mHeroData.FragmentTotal);

        // Old icons are destroyed before a new one is borrowed from the pool, so repeated InitUI
        // calls do not stack icons under heroRoot.
        heroRoot.DestroyAllChild();
        Transform heroTrans = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewFilePath).transform;
        heroTrans.name = mHeroData.Id.ToString();
        heroRoot.AttachChild(heroTrans, true);
        HeroIconScript script = heroTrans.GetComponent<HeroIconScript>();
        script.InitData(0, mHeroData);
    }

    /// <summary>
    /// Rebuilds the way list on each call. Entries are visited in hierarchy order, not by name, and
    /// the running count cnt sets both where each shown entry goes and when the loop stops.
    /// </summary>
    public void RefreshGetWays()
    {
        int cnt = 0;
        // The shop, level and slot checks below match this fragment id, while the gift check
        // matches the hero id itself.
        int fragmentId = FragmentUtils.GetFragmentIDByHeroMechID(mHeroData.Id);
        getWaysRoot.SetChildActive(string.Empty);
        for (int i = 0; i < getWaysRoot.childCount; i++)
        {
            Transform trans = getWaysRoot.GetChild(i);
            if (trans.name.Equals("Lst_TuJing1"))
            {
                //礼包
                List<GiftData> gifts = DataManager.GiftDatas.Objects;
                GiftData giftData = null;

                // Scans the whole gift table without breaking, so if several hero gifts grant this
                // character, the last one in table order is offered.
                foreach (GiftData data in gifts)
                {
                    if (data.Gift1Type == (int)Item_Type.Character &&
                        data.Type == (int)GiftData.Gift_TYPE.HERO_GIFT &&
                        data.Gift1ExtraData == mHeroData.Id)
                    {
                        giftData = data;
                    }
                }

                if (giftData != null)
                {
                    trans.gameObject.SetActive(true);
                    // Shown entries stack downward 46 units apart, starting at y 68.5: cnt 0 gives
                    // 68.5, 1 gives 22.5, 2 gives -23.5 and 3 gives -69.5.
                    trans.localPosition = new Vector3(0, 68.5f - cnt * 46, 0);
                    cnt++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Gift;
                    List<EventDelegate> clickList = trans.GetComponent<UIButton>().onClick;
                    // Clearing first stops handlers from earlier refreshes from firing alongside
                    // the new one.
                    clickList.Clear();
                    EventDelegate.Add(clickList, () =>
                    {
                        // BuyGiftSuccess is passed as the dialog's success callback.
                        GiftControler.Instance.ShowGiftDialog(giftData, BuyGiftSuccess);
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            else if (trans.name.Equals("Lst_TuJing3"))
            {
                // Collects every reward row on a TJL-type level that drops this hero's fragment;
                // only the first collected row's level is used below.
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData data in DataManager.LevelRewads.Objects)
                {
                    LevelData levelData = DataManager.Levels.GetObject(data.LevelId);
                    if (levelData.Type != (int)Level_Type.Level_TJL)
                        continue;
                    if (data.LootHeroFragment == fragmentId)
                    {
                        levelRewardDatas.Add(data);
                    }
                }

                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0, 68.5f - cnt * 46, 0);

                    cnt++;
                    LevelData leveData = DataManager.Levels.GetObject(levelRewardDatas[0].LevelId);
                    int currLevelId = GameRunningData.Instance.CurrLevel;
                    // open is decided once here against the current level and captured by the
                    // click handler, so it reflects progress at refresh time, not at click time.
                    bool open = leveData.OpenLevel <= currLevelId;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_TJL;
                    List<EventDelegate> clickList = trans.GetComponent<UIButton>().onClick;
                    clickList.Clear();
                    EventDelegate.Add(clickList, () =>
                    {
                        //提金录开放检查
                        int index2 = DataManager.HudCsvDatas.GetObject(HudType.PanelTJL.ToString()).OpenLevel;
                        // Two gates apply on click. The first is the TJL panel's own unlock level
                        // from the HUD table, read fresh on each click; the second is the captured
                        // open flag. The unlock tip shows the zone index of the level whose id
                        // equals that unlock value.
                        if (GameRunningData.Instance.CurrLevel < index2)
                        {
                            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(index2).ZoneId_Index));
                        }
                        else
                        {
                            if (open)
                            {
                                // The quest panel gets the level id and its remainder modulo 100,
                                // so id 305 passes 305 and 5.
                                CloseOwn();
                                ((QuestTJLUIControler)HudManager.Instance.OpenHud(HudType.PanelTJLQuest, false).BaseWin).InitData(leveData.Id, leveData.Id % 100);
                            }
                            else
                            {
                                ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(GlobalText.LevelNotOpened);
                            }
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
                // The hard-level way stays hidden while the current normal level is below 10, and
                // continue skips both the placement and the cnt increment.
                if (GameRunningData.Instance.CurrLevel < 10)
                {
                    trans.gameObject.SetActive(false);
                    continue;
                }

                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData data in DataManager.LevelRewads.Objects)
                {
                    LevelData levelData = DataManager.Levels.GetObject(data.LevelId);
                    if (levelData.Type != (int)Level_Type.Level_hard)
                        continue;
                    // Levels in locked zones are left out, so the entry also disappears when every
                    // dropping hard level is in a locked zone.
                    if (Util.ZoneIsLock(levelData.ZoneId))
                        continue;
                    if (data.LootHeroFragment == fragmentId)
                    {
                        levelRewardDatas.Add(data);
                    }
                }

                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0, 68.5f - cnt * 46, 0);

                    cnt++;
                    // Picks the furthest collected level the player can enter. It walks rows in
                    // table order and stops at the first one beyond CurrLevel_Hard + 1. With
                    // CurrLevel_Hard 5 and ids 3, 6, 9 it ends on 6. With ids 8, 9 the first row
                    // is already past 6, so 8 is taken and open below is false.
                    int levelId = -1;
                    for (int j = 0; j < levelRewardDatas.Count; j++)
                    {
                        if (levelRewardDatas[j].LevelId > GameRunningData.Instance.CurrLevel_Hard + 1)
                        {
                            if (levelId == -1)
                            {
                                levelId = levelRewardDatas[j].LevelId;
                            }
                            break;
                        }
                        levelId = levelRewardDatas[j].LevelId;
                    }
                    LevelData levelData = DataManager.Levels.GetObject(levelId);
                    // open is true only when the chosen level is at most one past the last cleared
                    // hard level; otherwise the click shows the not-opened tip.
                    bool open = levelData.Id <= GameRunningData.Instance.CurrLevel_Hard + 1;
                    trans.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_HardLevel, levelData.ZoneId_Index);
                    List<EventDelegate> clickList = trans.GetComponent<UIButton>().onClick;
                    clickList.Clear();
                    EventDelegate.Add(clickList, () =>
                    {
                        if (open)
                        {
                            CloseOwn();
                            ((QuestUIControler)HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin).InitData(levelData);
                        }
                        else
                        {
                            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(GlobalText.LevelNotOpened);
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
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData data in DataManager.LevelRewads.Objects)
                {
                    LevelData levelData = DataManager.Levels.GetObject(data.LevelId);
                    if (levelData.Type != (int)Level_Type.Level_normal)
                        continue;
                    if (Util.ZoneIsLock(levelData.ZoneId))
                        continue;
                    // Only for normal levels, rows whose level id is zero or negative are skipped.
                    if (levelData.Id <= 0)
                        continue;
                    if (data.LootHeroFragment == fragmentId)
                    {
                        levelRewardDatas.Add(data);
                    }
                }

                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0, 68.5f - cnt * 46, 0);

                    cnt++;
                    // Makes the same choice as the hard-level entry, but against CurrLevel + 1:
                    // with CurrLevel 10 and ids 4, 11, 15 it lands on 11.
                    int levelId = -1;
                    for (int j = 0; j < levelRewardDatas.Count; j++)
                    {
                        if (levelRewardDatas[j].LevelId > GameRunningData.Instance.CurrLevel + 1)
                        {
                            if (levelId == -1)
                            {
                                levelId = levelRewardDatas[j].LevelId;
                            }
                            break;
                        }
                        levelId = levelRewardDatas[j].LevelId;
                    }

                    LevelData levelData = DataManager.Levels.GetObject(levelId);
                    bool open = levelData.Id <= GameRunningData.Instance.CurrLevel + 1;
                    trans.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_NormalLevel, levelData.ZoneId_Index);
                    List<EventDelegate> clickList = trans.GetComponent<UIButton>().onClick;
                    clickList.Clear();
                    EventDelegate.Add(clickList, () =>
                    {
                        if (open)
                        {
                            CloseOwn();
                            ((QuestUIControler)HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin).InitData(levelData);
                        }
                        else
                        {
                            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(GlobalText.LevelNotOpened);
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
                //商城
                bool exist = false;
                List<ShopData> shops = DataManager.ShopDatas.Objects;
                // The stored login day, 1 if absent, is folded into the range 1 to 7: day 7 stays
                // 7, day 8 becomes 1 and day 15 becomes 1.
                int index = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
                index = ((index - 1) % 7 + 1);
                /// 碎片商城
                int tab = (int)Category_Shop_Tab.Fragment_Shop * 100 + index;
                foreach (ShopData data in shops)
                {
                    // Only the fragment shop tab for today's day number is checked, built as the
                    // tab category times 100 plus the day. A row must also have gift type 2 and
                    // grant this fragment.
                    if (data.Type == tab && data.Gift1Type == 2 && data.Gift1ExtraData == fragmentId)
                    {
                        exist = true;
                    }
                }

                if (exist)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0, 68.5f - cnt * 46, 0);

                    cnt++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop;
                    List<EventDelegate> clickList = trans.GetComponent<UIButton>().onClick;
                    clickList.Clear();
                    EventDelegate.Add(clickList, () =>
                    {
                        // Unlike the level entries, the shop click does not close this panel.
                        GameUIControler.m_pIns.InvokeOpenShopFragment();

                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }
            }
            else if (trans.name.Equals("Lst_TuJing6"))
            {
                /// 允许角色碎片的扭蛋
                List<SlotData> slotDatas = new List<SlotData>();

                foreach (var item in DataManager.SlotDatas.Objects)
                {
                    // Shown when any slot row of the character-fragment type grants this fragment.
                    if (item.Type == (int)Item_Type.CharacterFragment && item.ExtraData == fragmentId)
                    {
                        slotDatas.Add(item);
                    }
                }

                if (slotDatas != null && slotDatas.Count > 0)
                {
                    trans.gameObject.SetActive(true);
                    trans.localPosition = new Vector3(0, 68.5f - cnt * 46, 0);

                    cnt++;
                    trans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Slot;
                    List<EventDelegate> clickList = trans.GetComponent<UIButton>().onClick;
                    clickList.Clear();
                    EventDelegate.Add(clickList, () =>
                    {
                        // The slot panel is gated at level 2 only on click, so the entry can be
                        // visible before it is usable. Past the gate, every hud is closed back to
                        // main before the slot panel opens.
                        if (GameRunningData.Instance.CurrLevel < 2)
                        {
                            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(2).ZoneId_Index));
                        }
                        else
                        {
                            CloseOwn();
                            GameUIControler.m_pIns.CloseAllHudToMain();
                            HudManager.Instance.OpenHud(HudType.PanelSlot, true, HudType.Level_PanelMain);
                        }
                    });
                }
                else
                {
                    trans.gameObject.SetActive(false);
                }

            }


            // At most four entries are placed. After the fourth, later children are not visited
            // and keep whatever state SetChildActive(string.Empty) left them in.
            if (cnt >= 4)
                break;
        }

    }
    /// <summary>
    /// Success callback for the gift dialog. It closes the panel, then broadcasts HERO_BUY_SUCCESS
    /// with the hero id for listeners.
    /// </summary>
    private void BuyGiftSuccess()
    {
        CloseOwn();
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), mHeroData.Id);
    }
    /// <summary>
    /// Grants one of this character through Util.GetItem, then closes the panel.
    /// </summary>
    public void Invoke_GetHero()
    {
        Util.GetItem(Item_Type.Character, mHeroData.Id, 1);
        CloseOwn();
    }
}
