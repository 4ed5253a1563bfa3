/*
 * Picks purchase gifts from the DataManager gift table and opens their dialogs. Gift types 4, 5
 * and 6 are grouped as starter, weapon-bundle and hero-bundle gifts, and ShowGiftDialog maps each
 * type to its HUD panel. The list builders prefer gifts whose weapon or hero is not owned yet and
 * fall back to the full set. The popup methods choose one gift by fixed id, weighted table or coin
 * flip and pass it to ShowGiftDialog; the revive method opens its own panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class GiftControler
{

    /// <summary>
    /// Created on the first read of Instance. The setter can replace it, and a null value is
    /// recreated on the next read.
    /// </summary>
    private static GiftControler m_pIns = null;
    public static GiftControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new GiftControler();
            }
            return m_pIns;
        }
        set { m_pIns = value; }
    }

    /// <summary>
    /// Returns type-6 gifts, filtered by the base hero type of Gift1ExtraData unless heroType is
    /// -1. If any of those heroes are unowned, only those gifts are returned; otherwise all matches
    /// are. The list is empty when nothing matches.
    /// </summary>
    public List<GiftData> GetHeroGift(int heroType = -1)
    {
        List<GiftData> retArray = new List<GiftData>();//全部符合条件的英雄礼包
        List<GiftData> hasType = new List<GiftData>();//优先使用未拥有英雄的礼包
        foreach (var giftItem in DataManager.GiftDatas.Objects)//遍历全部数据
        {
            //英雄礼包
            if (giftItem.Type == 6)
            {
                HeroData dt = DataManager.GetBaseHeroData(giftItem.Gift1ExtraData);
                if (heroType == -1|| dt.Type == heroType)
                {
                    if (!Util.IsHaveHero(giftItem.Gift1ExtraData))
                    {
                        hasType.Add(giftItem);
                    }
                    retArray.Add(giftItem);
                }
            }
        }
        if (hasType.Count > 0)
        {
            return hasType;
        }
        else
        {
            return retArray;
        }
    }

    /// <summary>
    /// Preferred: type-4 gifts and type-5 bundles whose Gift1Type-7 weapon is unowned. Fallback:
    /// all type-5 bundles.
    /// </summary>
    public List<GiftData> GetWeaponGift()
    {
        List<GiftData> retArray = new List<GiftData>();//全部武器套餐
        List<GiftData> hasType = new List<GiftData>();//优先使用未拥有武器的礼包
        foreach (var giftItem in DataManager.GiftDatas.Objects)//遍历全部数据
        {
            //新手礼包中未拥有的武器
            if (giftItem.Type == 4)
            {
                if (giftItem.Gift1Type == 7 && !Util.IsHaveWeapon(giftItem.Gift1ExtraData))
                {
                    hasType.Add(giftItem);
                }
            }
            //武器套餐
            if (giftItem.Type == 5)
            {
                retArray.Add(giftItem);
                if (giftItem.Gift1Type == 7 && !Util.IsHaveWeapon(giftItem.Gift1ExtraData))
                {
                    hasType.Add(giftItem);
                }
            }
        }
        //未购买新手特惠时加入新手特惠礼包
        if (!GameRunningData.Instance.LuckyGiftIsBuy)
        {
            // Until the lucky gift is bought, gift 1 joins the preferred list, so that list is
            // non-empty and the fallback is never used.
            GiftData xinshou = DataManager.GiftDatas.GetObject(1);
            hasType.Add(xinshou);
        }
        if (hasType.Count > 0)
        {
            return hasType;
        }
        else
        {
            return retArray;
        }
    }

    /// <summary>
    /// Same filter as GetHeroGift, but only unowned heroes and with no fallback, so the list can be
    /// empty.
    /// </summary>
    public List<GiftData> ShowHeroNotBuy(int heroType = -1)
    {
        List<GiftData> retArray = new List<GiftData>();
        foreach (var giftItem in DataManager.GiftDatas.Objects)//遍历全部数据
        {
            //把没买过的英雄放进来
            if (giftItem.Type == 6)
            {
                HeroData dt = DataManager.GetBaseHeroData(giftItem.Gift1ExtraData);
                if (heroType == -1 || dt.Type == heroType)
                {
                    if (!Util.IsHaveHero(giftItem.Gift1ExtraData))
                    {
                        retArray.Add(giftItem);
                    }
                }
            }
        }
        return retArray;
    }

    //弹出新手特惠礼包
    public GiftData GetXinShouTeHui(bool show = false, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData g = null;
        // Gift 1 before the lucky gift is bought, gift 2 afterwards. The dialog opens only when
        // show is true.
        if (!GameRunningData.Instance.LuckyGiftIsBuy)
        {
            g = DataManager.GiftDatas.GetObject(1);

        }
        else
        {
            g = DataManager.GiftDatas.GetObject(2);
        }
        if (show)
        {
            ShowGiftDialog(g, _sucessCallback, _closeCallback);
        }
        return g;

    }
    //弹出最低级英雄礼包
    public GiftData ShowHeroGift(int heroType = -1, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData g = null;
        // Gift 10 for the ZhuJue type; gift 12 for any other value, including the default -1.
        if (heroType == (int)CharacterType.ZhuJue)
        {
           g = DataManager.GiftDatas.GetObject(10);
        }
        else 
        {
            g = DataManager.GiftDatas.GetObject(12);
        }
        ShowGiftDialog(g, _sucessCallback, _closeCallback);
        return g;
    }
    //弹出最低级武器礼包
    public GiftData ShowWeaponGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData g = null;
        float r = UnityEngine.Random.value;
        // Even odds between gift 9 and gift 7.
        if (r < 0.5)
        {
            g = DataManager.GiftDatas.GetObject(9);
        }
        else
        {
            g = DataManager.GiftDatas.GetObject(7);
        }
        ShowGiftDialog(g, _sucessCallback, _closeCallback);
        return g;
    }
    //闯关弹出随机礼包
    public GiftData ShowAllGift()
    {
        // Sorts the gifts into hero bundles, weapon bundles, unowned-weapon gifts of type 4 or 5,
        // and hero bundles whose Gift1Type-6 hero is unowned. Unlike the other Show methods, it
        // only returns the chosen gift and opens no dialog.
        GiftData g = null;
        var hero = new List<GiftData>();
        var cat = new List<GiftData>();
        var weapon = new List<GiftData>();
        var hasHero = new List<GiftData>();
        foreach (var giftItem in DataManager.GiftDatas.Objects)//遍历全部数据          
        {
            //新手礼包中未拥有的武器
            if (giftItem.Type == 4 && giftItem.Gift1Type == 7 && !Util.IsHaveWeapon(giftItem.Gift1ExtraData))
            {
                weapon.Add(giftItem);
            }
            //武器套餐
            if (giftItem.Type == 5)
            {
                cat.Add(giftItem);
                //套餐里的武器没买过则加入武器列表
                if (giftItem.Gift1Type == 7 && !Util.IsHaveWeapon(giftItem.Gift1ExtraData))
                {
                    weapon.Add(giftItem);
                }
            }
            //英雄套餐
            else if (giftItem.Type == 6)
            {
                hero.Add(giftItem);
                if (giftItem.Gift1Type == 6 && !Util.IsHaveHero(giftItem.Gift1ExtraData))
                {
                    hasHero.Add(giftItem);
                }
            }
        }

        //优先弹出玩家未拥有的礼包
        if (hasHero.Count >0 && weapon.Count > 0)
        {
            // Both unowned lists are non-empty here, so a coin flip decides. The weapon list is
            // forced while GameUIControler's guideFlag is set.
            if (UnityEngine.Random.value < 0.5f || (GameUIControler.m_pIns != null && GameUIControler.m_pIns.guideFlag))
            {
                g = weapon[UnityEngine.Random.Range(0, weapon.Count)];
            }
            else
            {
                g = hasHero[UnityEngine.Random.Range(0, hasHero.Count)];
            }
        }
        else if (hasHero.Count > 0 && weapon.Count == 0)
        {
            // With one unowned list empty the other is used. With both empty, a coin flip picks
            // from all hero bundles or all weapon bundles.
            g = hasHero[UnityEngine.Random.Range(0, hasHero.Count)];
        }
        else if (hasHero.Count == 0 && weapon.Count > 0)
        {
            g = weapon[UnityEngine.Random.Range(0, weapon.Count)];
        }
        else if(UnityEngine.Random.value < 0.5f)
        {
            g = hero[UnityEngine.Random.Range(0, hero.Count)];
        }
        else
        {
            g = cat[UnityEngine.Random.Range(0, cat.Count)];
        }
        return g;
    }

    //通过礼包ID弹出礼包
    public void ShowGiftDialogByID(int giftId, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData g = DataManager.GiftDatas.GetObject(giftId);
        ShowGiftDialog(g, _sucessCallback, _closeCallback);
    }

    /// <summary>
    /// A null gift does nothing. Types 1, 4, 5 and 6 each open a Gift panel of the matching HUD
    /// type. Otherwise, if Util.GetOriginalID of the type is 8, the VIP panel opens and clicks
    /// button 1 for gift 16 or button 0 for any other. Any other type opens nothing.
    /// </summary>
    public void ShowGiftDialog(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null)
    {
        // 限定礼包
        if (giftData == null)
        {
            return;
        }
        else if (giftData.Type == 1)
        {
            Gift panel = HudManager.Instance.OpenHud(HudType.GiftDailyFree).BaseWin as Gift;
            panel.Show(giftData, _sucessCallback, _closeCallback);
        }
        //新手礼包
        else if (giftData.Type == 4)
        {
            Gift panel = HudManager.Instance.OpenHud(HudType.GiftFirst).BaseWin as Gift;
            panel.Show(giftData, _sucessCallback, _closeCallback);
        }
        //武器套餐
        else if (giftData.Type == 5)
        {
            Gift panel = HudManager.Instance.OpenHud(HudType.GiftWeapon).BaseWin as Gift;
            panel.Show(giftData, _sucessCallback, _closeCallback);
        }
        //英雄套餐
        else if (giftData.Type == 6)
        {
            Gift panel = HudManager.Instance.OpenHud(HudType.GiftHero).BaseWin as Gift;
            panel.Show(giftData, _sucessCallback, _closeCallback);
        }
        //会员礼包
        else if (Util.GetOriginalID(giftData.Type) == 8)
        {
            if (giftData.Id == 16)
            {
                PanelVipControler vip = HudManager.Instance.OpenHud(HudType.GiftVipBox).BaseWin as PanelVipControler;
                vip.buttons[1].OnClick();
            }
            else
            {
                PanelVipControler vip = HudManager.Instance.OpenHud(HudType.GiftVipBox).BaseWin as PanelVipControler;
                vip.buttons[0].OnClick();
            }
        }
    }

    public bool ShowGiftWhenOpen()
    {
        // 最低级礼包的ID
        int giftId = 1;
        // 星选特惠购买之后才会弹出后续礼包.
        if (GameRunningData.Instance.LuckyGiftIsBuy)
        {
            // After the lucky gift is bought, the popup is a weighted pick among type-1 pop
            // entries for the current level's zone. Example: weights 20, 30 and 50 total 100; a
            // roll of 45 passes the running sums 20 and 50 and picks the second entry. If the zone
            // has no entries the loop never runs and gift 1 is shown. A missing level returns
            // false.
            float totalProbibility = 0;
            List<GiftPopData> giftPopDataList = new List<GiftPopData>();
            LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
            if (levelData == null)
            {
                return false;
            }
            int currZone = levelData.ZoneId;
            // 根据当前区域筛选出来对应的弹出礼包，根据弹出概率生成随机礼包
            foreach (GiftPopData data in DataManager.GiftPopDatas.Objects)
            {
                if (data.Type == 1)
                {
                    if (currZone == data.LevelZone)
                    {
                        giftPopDataList.Add(data);
                        totalProbibility += data.Probability;
                    }
                }
            }
            float pro = UnityEngine.Random.value * totalProbibility;
            float total = 0f;
            for (int i = 0; i < giftPopDataList.Count; i++)
            {
                GiftPopData data = giftPopDataList[i];
                total += data.Probability;
                if (pro < total)
                {
                    giftId = data.GiftID;
                    break;
                }
            }
        }
        GiftData giftData = DataManager.GiftDatas.GetObject(giftId);
        ShowGiftDialog(giftData);
        CollectInfoManager.PopupGift(giftData.TalkingDataID);
        return true;
    }

    /// <summary>
    /// Same weighted pick over type-2 entries, gated on owning gift 5's weapon rather than on the
    /// lucky gift. Until then gift 5 itself is shown.
    /// </summary>
    public bool ShowWeaponGiftWhenOpen()
    {
        // 最低武器礼包的ID
        int giftId = 5;
        // 武器限定特惠购买之后才会弹出后续礼包.
        if (Util.IsHaveWeapon(DataManager.GiftDatas.GetObject(giftId).Gift1ExtraData))
        {
            float totalProbibility = 0;
            List<GiftPopData> giftPopDataList = new List<GiftPopData>();
            LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
            if (levelData == null)
            {
                return false;
            }
            int currZone = levelData.ZoneId;
            // 根据当前区域筛选出来对应的弹出礼包，根据弹出概率生成随机礼包
            foreach (GiftPopData data in DataManager.GiftPopDatas.Objects)
            {
                if (data.Type == 2)
                {
                    if (currZone == data.LevelZone)
                    {
                        giftPopDataList.Add(data);
                        totalProbibility += data.Probability;
                    }
                }
            }
            float pro = UnityEngine.Random.value * totalProbibility;
            float total = 0f;
            for (int i = 0; i < giftPopDataList.Count; i++)
            {
                GiftPopData data = giftPopDataList[i];
                total += data.Probability;
                if (pro < total)
                {
                    giftId = data.GiftID;
                    break;
                }
            }
        }
        GiftData giftData = DataManager.GiftDatas.GetObject(giftId);
        ShowGiftDialog(giftData);
        CollectInfoManager.PopupGift(giftData.TalkingDataID);
        return true;


    }

    public void ShowExpGift()
    {
        int giftId = 19;

        int g1 = 19;
        int g2 = 20;

        // Above player level 24 (default 1) the result is always gift 20. Otherwise gift 19 has an
        // 80% chance and gift 20 takes the rest.
        if (GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1) > 24)
        {
            g1 = 20;
            g2 = 20;
        }
        float pro = UnityEngine.Random.value;
        if (pro < 0.8f)
        {
            giftId = g1;
        }
        else
        {
            giftId = g2;
        }
        GiftData giftData = DataManager.GiftDatas.GetObject(giftId);
        ShowGiftDialog(giftData);
        CollectInfoManager.PopupGift(giftData.TalkingDataID);
    }

    public void ShowFuHuoGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        // Gift 14 is the default; the choice then depends on platform, endless mode and
        // heroDieTime.
        GiftData giftData = DataManager.GiftDatas.GetObject(14);

        // On iOS in endless mode, the first death revives at once through
        // CallbackBuyRseurrectionSuccess and opens no panel. The second and third deaths offer
        // gifts 21 and 22 if Util.CanBuy accepts the gem price, otherwise gifts 24 and 25 on the
        // endless panel. Other death counts keep gift 14. Outside endless mode, iOS always shows
        // gift 14.
        if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
        {
            if (BattleScene.Instance.levelData.Type == (int)Level_Type.Level_Endless)
            {
                switch (BattleScene.Instance.heroDieTime)
                {
                    case 1:
                        Debug.Log("看视频复活礼包");
                        giftData = DataManager.GiftDatas.GetObject(13);
                        if (BattleScene.Instance != null)
                            BattleScene.Instance.CallbackBuyRseurrectionSuccess(null);
                        return;
                    case 2:
                        giftData = DataManager.GiftDatas.GetObject(21);
                        break;
                    case 3:
                        giftData = DataManager.GiftDatas.GetObject(22);
                        break;
                }
                if (Util.CanBuy(0, giftData.PriceGem))
                {
                    FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuo).BaseWin as FuHuoGift;
                    panel.Show(giftData, _sucessCallback, _closeCallback);
                }
                else
                {
                    switch (BattleScene.Instance.heroDieTime)
                    {
                        case 2:
                            giftData = DataManager.GiftDatas.GetObject(24);
                            break;
                        case 3:
                            giftData = DataManager.GiftDatas.GetObject(25);
                            break;
                    }
                    FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuoEndless).BaseWin as FuHuoGift;
                    panel.Show(giftData, _sucessCallback, _closeCallback);
                }
            }
            else
            {
                giftData = DataManager.GiftDatas.GetObject(14);
                FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuo).BaseWin as FuHuoGift;
                panel.Show(giftData, _sucessCallback, _closeCallback);
            }
        }
        else
        {
            // Other platforms start from gift 13. In endless mode, deaths 1, 2 and 3 map to gifts
            // 13, 21 and 22, or to 23, 24 and 25 on the endless panel when Util.CanBuy rejects the
            // price.
            giftData = DataManager.GiftDatas.GetObject(13);
            if (BattleScene.Instance.levelData.Type == (int)Level_Type.Level_Endless)
            {
                switch (BattleScene.Instance.heroDieTime)
                {
                    case 1:
                        giftData = DataManager.GiftDatas.GetObject(13);
                        break;
                    case 2:
                        giftData = DataManager.GiftDatas.GetObject(21);
                        break;
                    case 3:
                        giftData = DataManager.GiftDatas.GetObject(22);
                        break;
                }
                if (Util.CanBuy(0, giftData.PriceGem))
                {
                    FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuo).BaseWin as FuHuoGift;
                    panel.Show(giftData, _sucessCallback, _closeCallback);
                }
                else
                {
                    switch (BattleScene.Instance.heroDieTime)
                    {
                        case 1:
                            giftData = DataManager.GiftDatas.GetObject(23);
                            break;
                        case 2:
                            giftData = DataManager.GiftDatas.GetObject(24);
                            break;
                        case 3:
                            giftData = DataManager.GiftDatas.GetObject(25);
                            break;
                    }
                    FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuoEndless).BaseWin as FuHuoGift;
                    panel.Show(giftData, _sucessCallback, _closeCallback);
                }
            }
            else
            {
                // Outside endless mode: gift 13 if Util.CanBuy accepts its price, else gift 14
                // once the revive gift has been bought, else gift 4 on the first-revive panel.
                if (Util.CanBuy(0, giftData.PriceGem))
                {
                    FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuo).BaseWin as FuHuoGift;
                    panel.Show(giftData, _sucessCallback, _closeCallback);
                }
                else if (GameRunningData.Instance.FuHuoGiftIsBuy)
                {
                    giftData = DataManager.GiftDatas.GetObject(14);
                    FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuo).BaseWin as FuHuoGift;
                    panel.Show(giftData, _sucessCallback, _closeCallback);
                }
                else
                {
                    giftData = DataManager.GiftDatas.GetObject(4);
                    FuHuoGift panel = HudManager.Instance.OpenHud(HudType.GiftFuHuoFirst).BaseWin as FuHuoGift;
                    panel.Show(giftData, _sucessCallback, _closeCallback);
                }
            }
        }
    }

    /// <summary>
    /// Opens a random type-5 bundle whose weapon the player lacks. If there is none, nothing opens
    /// and neither callback runs.
    /// </summary>
    public void ShowWUQIGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        List<GiftData> weaponGifts = new List<GiftData>();
        foreach (var item in DataManager.GiftDatas.Objects)
        {
            if (item.Type == 5 && !Util.IsHaveWeapon(item.Gift1ExtraData))
            {
                weaponGifts.Add(item);
            }
        }
        if (weaponGifts.Count > 0)
        {
            var giftIndex = UnityEngine.Random.Range(0, weaponGifts.Count);
            ShowGiftDialog(weaponGifts[giftIndex], _sucessCallback, _closeCallback);
        }
    }
}
