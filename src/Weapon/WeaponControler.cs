/*
 * Manages the main hero's and partners' weapons both in menus and in battle. It picks which
 * weapons the UI shows, tracks where each one is equipped, keeps slots 1 and 2 ordered by rank,
 * answers prompt checks for star and level upgrades, computes final stat values and handles
 * pickups during a fight. A single lazily created instance is reached through Instance and works
 * on GameRunningData.Instance, the DataManager tables and a cached prompt list shared with
 * callers. The stat getters resolve a weapon to its current highest level and star ids through
 * Util, look up the matching upgrade and star rows, and feed them to Util.ParameterFormula.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponControler
{
    /// <summary>
    /// Cached list behind GetWeaponBuyPrompt; it is null until first loaded, is then shared with
    /// every caller, and is saved under Pref_Key.WeaponBuyPrompted after each change.
    /// </summary>
    List<int> weaponBuyPrompted;

    private static WeaponControler m_pIns = null;
    /// <summary>
    /// Created on the first get; the setter can replace the instance, and setting null leads to a
    /// fresh instance on the next get.
    /// </summary>
    public static WeaponControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new WeaponControler();
            }
            return m_pIns;
        }
        set { m_pIns = value; }
    }

    /// <summary>
    /// 返回应该显示在界面上的武器（主英雄的）
    /// </summary>
    /// <returns></returns>
    public List<WeaponData> GetAllWeaponDataShouldShow()
    {
        // The main hero's favorite weapon comes first, whatever its DisplayIndex.
        List<WeaponData> ret = new List<WeaponData>();
        int ID = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId).FavoriteWeaponID;
        ret.Add(DataManager.GetBaseWeaponData(ID));

        List<WeaponData> ownedList = new List<WeaponData>();
        foreach (WeaponData data in DataManager.Weapons.Objects)
        {
            // A DisplayIndex of 0 keeps a weapon out of the list.
            if (data.DisplayIndex != 0)
            {
                ownedList.Add(data);
            }
        }
        //排序 显示序号越小的放在前面（前到后）
        ownedList.Sort((w1,w2)=>
            {
                // Sorts ascending by DisplayIndex: 3 and 5 give -2, so index 3 comes first.
                return w1.DisplayIndex - w2.DisplayIndex;
            });
        // Entries are resolved again to base weapon data by id before returning.
        foreach(WeaponData data in ownedList)
            ret.Add(DataManager.GetBaseWeaponData(data.Id));
        return ret;
    }

    public List<WeaponData> getAllBuyWeaponData()
    {
        List<WeaponData> ret = new List<WeaponData>();

        // Keeps the shown order and drops weapons that Util.IsHaveWeapon says the player lacks.
        List<WeaponData> list = WeaponControler.Instance.GetAllWeaponDataShouldShow();
        foreach (WeaponData data in list)
        {
            if (Util.IsHaveWeapon(data.Id))
            {
                ret.Add(data);
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns 1 if a matching weapon sits in any main hero slot, 2 if one is in slot 0 of an
    /// equipped partner (EquipIndex not -1), and -1 otherwise. The main hero is checked first, so 1
    /// wins when both hold it. Matching uses Util.GetOriginalIDEqual, and null slots and id 0 are
    /// skipped.
    /// </summary>
    public int IsWeaponEquip(int weaponId)
    {
        int ret = -1;
        foreach (BattleWeapon w in GameRunningData.Instance.BattleHero.Weapons)
        {
            if (w == null) continue;
            if (w.WeaponId == 0) continue;
            if (Util.GetOriginalIDEqual(w.WeaponId, weaponId))
            {
                ret = 1;
                return ret;
            }
        }        
        List<BattleHeroData> pList = GameRunningData.Instance.BattleAllPartners;
        foreach (BattleHeroData b in pList)
        {
            if (b == null || b.EquipIndex == -1) continue;
            BattleWeapon w = b.Weapons[0];

            if (w == null) continue;
            if (w.WeaponId == 0) continue;
            if (Util.GetOriginalIDEqual(w.WeaponId, weaponId))
            {
                ret = 2;
                return ret;
            }
        }
        return ret;
    }
    public void RemoveHeroWeaponEquip(int weaponId)
    {
        // Clears every matching slot across the whole Weapons array, not just the first match.
        for (int i = 0; i < GameRunningData.Instance.BattleHero.Weapons.Length; i++)
        {
            BattleWeapon w = GameRunningData.Instance.BattleHero.Weapons[i];
            if (w == null) continue;
            if (w.WeaponId == 0) continue;
            if (Util.GetOriginalIDEqual(w.WeaponId, weaponId))
            {
                GameRunningData.Instance.BattleHero.Weapons[i] = null;
            }
        }
    }

    public bool HaveWeaponNoEquip()
    {
        // True when any bought weapon with a non-zero WeaponType is equipped nowhere, as judged by
        // IsWeaponEquip; each bought id must exist in DataManager.Weapons.
        List<int> list = GameRunningData.Instance.WeaponsBuyFlag;
        foreach (int id in list)
        {
            WeaponData data = DataManager.Weapons.GetObject(id);
            if (data.WeaponType == 0)
                continue;
            if (IsWeaponEquip(id) == -1)
                return true;
        }
        return false;
    }

    public List<int> GetWeaponBuyPrompt()
    {
        // Later calls return the same cached list without reading saved data again.
        if (weaponBuyPrompted != null)
        {
            return weaponBuyPrompted;
        }

        weaponBuyPrompted = GameRunningData.Load<List<int>>(Pref_Key.WeaponBuyPrompted.ToString(), null);
        // When nothing is saved yet, the list is seeded with every currently bought weapon id and
        // saved at once, so later checks find those ids already present.
        if (weaponBuyPrompted == null)
        {
            weaponBuyPrompted = new List<int>();
            foreach ( int id in GameRunningData.Instance.WeaponsBuyFlag)
            {
                weaponBuyPrompted.Add(id);
            }
            GameRunningData.Save<List<int>>(Pref_Key.WeaponBuyPrompted.ToString(), weaponBuyPrompted);
        }
        return weaponBuyPrompted;
    }

    public void AddWeaponBuyPrompt(int weaponID)
    {
        // Loads or seeds the cache first so the field below is not null.
        if (weaponBuyPrompted == null)
        {
            GetWeaponBuyPrompt();

        }
        // Removing and then adding keeps one copy of the id and moves it to the end; the list is
        // saved on every call.
        if(weaponBuyPrompted.Contains(weaponID)){
            weaponBuyPrompted.Remove(weaponID);
        }
        weaponBuyPrompted.Add(weaponID);
        GameRunningData.Save<List<int>>(Pref_Key.WeaponBuyPrompted.ToString(), weaponBuyPrompted);
    }

    public void RemoveWeapon(int weaponID)
    {
        // Only slots 0 to 2 are scanned, so Weapons needs at least three entries; every matching
        // slot among them is cleared.
        for (int i = 0; i < 3; i++)
        {
            BattleWeapon w = GameRunningData.Instance.BattleHero.Weapons[i];
            if( w!= null && w.WeaponId != 0 && Util.GetOriginalIDEqual(w.WeaponId, weaponID)){
                GameRunningData.Instance.BattleHero.Weapons[i] = null;
            }
        }
    }

    /// <summary>
    /// 装备武器
    /// </summary>
    /// <param name="weaponID"></param>
    public void EquipWeapon(int weaponID)
    {
        // heroId holds the main hero's favorite weapon id, not a hero id.
        int heroId = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId).FavoriteWeaponID;
        //判断是否英雄武器id
        if(Util.GetOriginalIDEqual(heroId, weaponID))
        {
            //是英雄 ，直接装备，放在第一个位置。
            GameRunningData.Instance.BattleHero.Weapons[0] = new BattleWeapon()
            {
                WeaponId = weaponID,
            };
            // The favorite weapon goes straight into slot 0 and the method returns without calling
            // RemoveWeapon, so the other slots stay as they are.
            return;
        }

        //先移除武器
        RemoveWeapon(weaponID);

        //逐个插入武器，小的武器往下移
        int equipID = weaponID;
        // Slots 1 and 2 are kept in descending rank, where rank is GetWeaponHeroLevelID of the
        // weapon's current max star id. The carried weapon takes a slot only when it ranks
        // strictly higher, and the old occupant is carried on; an empty slot takes it and ends the
        // walk. Example: slot 1 rank 5, slot 2 rank 3, new weapon rank 4: slot 1 stays, slot 2
        // gets the new weapon, and the rank-3 weapon is carried past slot 2 and dropped.
        for (int i = 1; i < 3; i++)
        {
            if(equipID == -1)
                return;
            if (GameRunningData.Instance.BattleHero.Weapons[i] != null && GameRunningData.Instance.BattleHero.Weapons[i].WeaponId != 0)
            {
                int temp = GameRunningData.Instance.BattleHero.Weapons[i].WeaponId;
                //判断哪个武器大
                int weaponIdMax = Util.GetCurMaxStarID(true, equipID);
                weaponIdMax = Util.GetWeaponHeroLevelID(weaponIdMax);
                int temMax = Util.GetCurMaxStarID(true, temp);
                temMax = Util.GetWeaponHeroLevelID(temMax);

                if (weaponIdMax > temMax)
                {
                    GameRunningData.Instance.BattleHero.Weapons[i] = new BattleWeapon()
                    {
                        WeaponId = equipID,
                    };

                    equipID = temp;
                }
            }
            else {
                GameRunningData.Instance.BattleHero.Weapons[i] = new BattleWeapon()
                {
                    WeaponId = equipID,
                };
                equipID = -1;
            }
        }
    }

    /// <summary>
    /// Counts shown weapons that are owned, whose id differs from their level-60 id, and that are
    /// ready for a star or level upgrade. WeaponType 0 weapons count only when they match the main
    /// hero's favorite weapon. Below CurrLevel 3 the count is 0.
    /// </summary>
    public int GetPromptCount()
    {
        if (GameRunningData.Instance.CurrLevel < 3)
            return 0;
        int count = 0;
        List<WeaponData> lst = GetAllWeaponDataShouldShow();
        for (int i = 0; i < lst.Count; i++)
        {
            WeaponData wdata = lst[i];

            bool ret = false;
            if (!Util.IsHaveWeapon(wdata.Id))
                ret = false;
            else if (wdata.Id != Util.GetWeaponHeroID(wdata.Id, 60))
            {
                HeroData hdata = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
                if (wdata.WeaponType == 0)
                {
                    if (Util.GetOriginalIDEqual(wdata.Id, hdata.FavoriteWeaponID))
                        ret = (WeaponStarPrompt(wdata.Id) || WeaponLevelPrompt(wdata.Id));
                }
                else
                {
                    ret = (WeaponStarPrompt(wdata.Id) || WeaponLevelPrompt(wdata.Id));
                }
            }
            if (ret)
                count += 1;
        }
        return count;
    }

    /// <summary>
    /// Returns true as soon as any main hero slot or any partner's slot 0 passes WeaponLevelPrompt;
    /// unlike IsWeaponEquip, partners are not filtered by EquipIndex here.
    /// </summary>
    public bool GetEquipedPrompt_Level()
    {
        if (GameRunningData.Instance.CurrLevel < 3)
            return false;

        bool ret = false;
        BattleWeapon[] lst = GameRunningData.Instance.BattleHero.Weapons;
        foreach (BattleWeapon w in lst)
        {
            if (w == null) continue;
            if (w.WeaponId == 0) continue;
            ret = WeaponLevelPrompt(w.WeaponId);
            if (ret)
                return true;
        }

        List<BattleHeroData> lstBd = GameRunningData.Instance.BattleAllPartners;
        foreach (BattleHeroData bd in lstBd)
        {
            if (bd == null || bd.Weapons[0] == null) continue;
            int wid = bd.Weapons[0].WeaponId;
            ret = WeaponLevelPrompt(wid);
            if (ret)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Star counterpart of GetEquipedPrompt_Level, with the same scan order and early return.
    /// </summary>
    public bool GetEquipedPrompt_Star()
    {
        if (GameRunningData.Instance.CurrLevel < 3)
            return false;
        bool ret = false;
        BattleWeapon[] lst = GameRunningData.Instance.BattleHero.Weapons;
        foreach (BattleWeapon w in lst)
        {
            if (w == null) continue;
            if (w.WeaponId == 0) continue;
            ret = WeaponStarPrompt(w.WeaponId);
            if (ret)
                return true;
        }

        List<BattleHeroData> lstBd = GameRunningData.Instance.BattleAllPartners;
        foreach (BattleHeroData bd in lstBd)
        {
            if (bd == null || bd.Weapons[0] == null) continue;
            int wid = bd.Weapons[0].WeaponId;
            ret = WeaponStarPrompt(wid);
            if (ret)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when the owned weapon's current max star id is below Util.GetMaxStar and the stored
    /// fragment count covers the Fragment cost of the next star step.
    /// </summary>
    public bool WeaponStarPrompt(int weaponId)
    {
        if (GameRunningData.Instance.CurrLevel < 3)
            return false;

        if (!Util.IsHaveWeapon(weaponId))
            return false;

        int maxID = Util.GetCurMaxStarID(true, weaponId);
        //判断星级是否已达最大
        if (Util.GetLevel(maxID) >= Util.GetMaxStar(true, weaponId))
            return false;

        //判断材料是否足够
        WeaponStarUpgrades wsu = GetWeaponStarUpgradesData(maxID);
        if (FragmentUtils.GetWeaponFragment(maxID) >= wsu.Fragment)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the owned weapon can still level up. Its current max level must be below the saved
    /// player level (default 1), its max id must differ from the level-60 id, and Util.CanBuy must
    /// accept the gold and gem cost of the next step.
    /// </summary>
    public bool WeaponLevelPrompt(int weaponId)
    {
        if (GameRunningData.Instance.CurrLevel < 3)
            return false;

        if (!Util.IsHaveWeapon(weaponId))
            return false;

        int maxID = Util.GetCurrMaxID(true, weaponId);
        //判断级数是否到达上限
        if (Util.GetLevel(maxID) >= GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
            return false;
        //判断是否已达最大等级
        if (maxID == Util.GetWeaponHeroID(weaponId, 60))
            return false;

        //判断材料是否足够
        WeaponUpgrades wu = GetOwnMaxWeaponOtherData(maxID);
        if (Util.CanBuy(wu.Gold, wu.Gems))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 删除钻石领取的武器
    /// </summary>
    /// <param name="weaponId"></param>
    public void RemoveVipWeaponOwn(int weaponId)
    {
        //如果英雄有装备，删除武器
        foreach (BattleWeapon w in GameRunningData.Instance.BattleHero.Weapons)
        {
            if (w == null) continue;
            if (w.WeaponId == 0) continue;
            if (Util.GetOriginalIDEqual(w.WeaponId, weaponId))
            {
                // RemoveWeapon clears every matching main hero slot, so one call followed by break
                // is enough.
                RemoveWeapon(weaponId);
                break;
            }
        }

        //如果有伙伴装备此武器，使用下一级且最大的武器
        List<BattleHeroData> heroList = GameRunningData.Instance.BattleAllPartners;
        // Only the first partner holding the weapon is changed; it gets the FromId of the upgrade
        // row for that partner's own favorite weapon.
        foreach (BattleHeroData b in heroList)
        {
            BattleWeapon w = b.Weapons[0];

            if (w == null) continue;
            if (w.WeaponId == 0) continue;
            if (Util.GetOriginalIDEqual(w.WeaponId, weaponId))
            {
                w.WeaponId = GetOwnMaxWeaponOtherData(DataManager.GetBaseHeroData(b.HeroId).FavoriteWeaponID).FromId;
                break;
            }
        }

        // The ownership flags are dropped last, and everything is saved in one call.
        GameRunningData.Instance.WeaponsUpgradesFlag.Remove(weaponId);
        GameRunningData.Instance.WeaponsBuyFlag.Remove(weaponId);
        GameRunningData.Save();
    }

    /// <summary>
    /// 对应Pref_Key.Vip_WeaponBuff
    /// </summary>
    /// <returns></returns>
    public int GetVipWeaponBuffType()
    {
        // Returns 1 only when key 1 of Vip_WeaponBuff holds a positive value, and 0 otherwise.
        int isPurchased;
        if (GameRunningData.Instance.Vip_WeaponBuff.TryGetValue(1, out isPurchased) && isPurchased > 0)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 显示最终伤害数值
    /// </summary>
    /// <param name="weaponData"></param>
    /// <returns></returns>
    public int GetCurDisplayFinalDamage(WeaponData weaponData)
    {
        // The level comes from the current max level id and the star data from the current max
        // star id, so the value reflects the best owned upgrade.
        int level = Util.GetLevel(Util.GetCurrMaxID(true, weaponData.Id));
        int starLevel = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData wsd = GetWeaponStarData(starLevel);
        WeaponUpgrades wu = GetOwnMaxWeaponOtherData(weaponData.Id);
        // Only this getter passes true as the last ParameterFormula argument.
        float final = Util.ParameterFormula(level, wu.DisplayAttack, wsd.DisplayDamage, wsd.DamageFixedGrowth, true);

        //vip and party 加成
        int isPurchased;
        // WeaponType 0 weapons get a 15% bonus once the VIP buff is bought, e.g. 200 becomes 230;
        // the int cast then truncates, so 115.9 shows as 115.
        if (weaponData.WeaponType == 0)
        {
            if (GameRunningData.Instance.Vip_WeaponBuff.TryGetValue(1, out isPurchased) && isPurchased > 0)
            {
                final *= 1.15f;
            }
        }

        return (int)final;
    }

    /// <summary>
    /// With isMax the level and upgrade row come from the current max id; with isMax false they
    /// come from weaponID itself. The star row always uses the current max star id.
    /// </summary>
    public int GetCurDisplayFinalOveall(int weaponID, bool isMax = true)
    {
        int level = 0;
        if (isMax)
        {
            level = Util.GetLevel(Util.GetCurrMaxID(true, weaponID));
        }
        else
        {
            level = Util.GetLevel(weaponID);
        }

        int starLevel = Util.GetCurMaxStarID(true, weaponID);
        WeaponStarData wsd = GetWeaponStarData(starLevel);
        WeaponUpgrades wu = GetOwnMaxWeaponOtherData(weaponID, isMax);
        float final = Util.ParameterFormula(level, wu.DisplayOverall, wsd.DisplayOverall, wsd.OverallFixedGrowth, false);

        return (int)final;
    }

    public int GetCurDisplayFinalRate(WeaponData weaponData)
    {
        int level = Util.GetLevel(Util.GetCurrMaxID(true, weaponData.Id));
        int starLevel = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData wsd = GetWeaponStarData(starLevel);
        // Rate and ammo start from WeaponData fields directly rather than from an upgrade row.
        float final = Util.ParameterFormula(level, weaponData.DisplayRate, wsd.DisplayRate, wsd.RateFixedGrowth, false);

        return (int)final;
    }

    public int GetCurDisplayFinalAmmo(WeaponData weaponData)
    {
        int level = Util.GetLevel(Util.GetCurrMaxID(true, weaponData.Id));
        int starLevel = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData wsd = GetWeaponStarData(starLevel);
        float final = Util.ParameterFormula(level, weaponData.AmmoCapacity, wsd.DisplayAmmo, wsd.AmmoFixedGrowth, false);

        return (int)final;
    }

    /// <summary>
    /// Same inputs as GetCurDisplayFinalAmmo, but it uses the star row's Ammo instead of
    /// DisplayAmmo and returns the float without truncation.
    /// </summary>
    public float GetCurFinalAmmo(WeaponData weaponData)
    {
        int level = Util.GetLevel(Util.GetCurrMaxID(true, weaponData.Id));
        int starLevel = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData wsd = GetWeaponStarData(starLevel);
        float final = Util.ParameterFormula(level, weaponData.AmmoCapacity, wsd.Ammo, wsd.AmmoFixedGrowth, false);

        return final;
    }

    /// <summary>
    /// Callers can pass an upgrade row they already hold to skip the lookup; otherwise the current
    /// max row is used. The same 1.15 VIP factor as the display damage applies to WeaponType 0.
    /// </summary>
    public float GetCurFinalDamage(WeaponSimpleData weaponData, WeaponUpgrades weaponUpgrades = null)
    {
        int level = Util.GetLevel(Util.GetCurrMaxID(true, weaponData.Id));
        int starLevel = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData wsd = GetWeaponStarData(starLevel);
        if (weaponUpgrades == null)
        {
            weaponUpgrades = GetOwnMaxWeaponOtherData(weaponData.Id);
        }
        float final = Util.ParameterFormula(level, weaponUpgrades.Damage, wsd.Damage, wsd.DamageFixedGrowth, false);

        //vip and party 加成
        int isPurchased;
        if (weaponData.WeaponType == 0)
        {
            if (GameRunningData.Instance.Vip_WeaponBuff.TryGetValue(1, out isPurchased) && isPurchased > 0)
            {
                final *= 1.15f;
            }
        }
        return final;
    }

    public WeaponStarUpgrades GetWeaponStarUpgradesData(int weaponID)
    {
        // The row id combines the base weapon's UpgradeFromId with the level part of weaponID.
        // ToId on the returned row is then rebuilt in weaponID's own id family, keeping ToId's
        // level part.
        int heroLevelId = Util.GetWeaponHeroLevelID(weaponID);
        int id = Util.GetWeaponHeroID(DataManager.GetBaseWeaponData(weaponID).UpgradeFromId, heroLevelId);
        WeaponStarUpgrades wsu = DataManager.WeaponStarUpgrades.GetObject(id);
        wsu.ToId = Util.GetWeaponHeroID(weaponID, Util.GetWeaponHeroLevelID(wsu.ToId));
        return wsu;
    }

    public WeaponStarData GetWeaponStarData(int weaponID)
    {
        int heroLevelId = Util.GetWeaponHeroLevelID(weaponID);
        // Same id scheme as GetWeaponStarUpgradesData, without rewriting any field.
        int id = Util.GetWeaponHeroID(DataManager.GetBaseWeaponData(weaponID).UpgradeFromId, heroLevelId);
        WeaponStarData wsd = DataManager.WeaponStars.GetObject(id);
        return wsd;
    }

    public WeaponUpgrades GetOwnMaxWeaponOtherData(int weaponID, bool max = true)
    {
        if (max)
        {
            weaponID = Util.GetCurrMaxID(true, weaponID);
        }
        int heroLevelId = Util.GetWeaponHeroLevelID(weaponID);
        int id = Util.GetWeaponHeroID(DataManager.GetBaseWeaponData(weaponID).UpgradeFromId, heroLevelId);
        WeaponUpgrades wsu = DataManager.WeaponUpgrades.GetObject(id);
        // At a level part of 60 or above, ToId is set to 0; below that, ToId is rebuilt into
        // weaponID's family.
        if (heroLevelId >= 60)
        {
            wsu.ToId = 0;
        }
        else
        {
            wsu.ToId = Util.GetWeaponHeroID(weaponID, Util.GetWeaponHeroLevelID(wsu.ToId));
        }

        return wsu;
    }

    public WeaponUpgrades GetWeaponMaxUpgradedData(int weaponID)
    {
        int wid = Util.GetCurrMaxID(true, weaponID);
        int heroLevelId = Util.GetWeaponHeroLevelID(wid);
        // A level part of 1 yields null, which getInheritGold treats as 0 and
        // GetInheritFinalWeaponUpgrade treats as nothing spent yet.
        if (heroLevelId == 1)
            return null;
        // Reads the row of wid - 1 with max false, so it is not pushed back up to the current max
        // id.
        WeaponUpgrades wsu = GetOwnMaxWeaponOtherData(wid - 1, false);
        return wsu;
    }

    /// <summary>
    /// Finds the furthest upgrade row of this weapon's family that passes two tests. Its
    /// InheritGold minus the gold already spent must stay within 80% of inheritTransCost, and the
    /// player level must allow its target level. Example: inheritTransCost 1000 with 300 spent
    /// gives a cap of 800, so rows with InheritGold up to 1100 qualify.
    /// </summary>
    public WeaponUpgrades GetInheritFinalWeaponUpgrade(int curWeaponId, float inheritTransCost)
    {
        WeaponData wdata = DataManager.Weapons.GetObject(curWeaponId);
        WeaponUpgrades wupgrade = GetWeaponMaxUpgradedData(curWeaponId);
        float inheritGoldCost = 0;
        int fromId =0;
        if (wupgrade == null)
        {
            // A weapon never upgraded starts the walk from its level-1 id; otherwise the walk
            // starts from the target of the last step taken.
            fromId = Util.GetWeaponHeroID(curWeaponId, 1);
        }
        else
        {
            inheritGoldCost = wupgrade.InheritGold;
            fromId = wupgrade.ToId;
        }
        float maxInheritCost = inheritTransCost * 0.8f;
        WeaponUpgrades upgradeLast = WeaponControler.Instance.GetOwnMaxWeaponOtherData(fromId, false);
        if (upgradeLast == null)
        {
            return null;
        }
        // If even the first step is over the cap, null is returned.
        if ((upgradeLast.InheritGold - inheritGoldCost) > maxInheritCost)
        {
            return null;
        }

        int maxLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        List <WeaponUpgrades> lst = DataManager.WeaponUpgrades.Objects;
        // Rows are walked in table order, skipping other families and levels at or below the
        // current candidate. The candidate is returned when the next row breaks the gold cap or
        // needs a higher player level, and is advanced otherwise. Running off the end returns
        // null.
        foreach(WeaponUpgrades u in lst)
        {
            if (!Util.GetOriginalIDEqual(u.FromId, wdata.UpgradeFromId))
                continue;
            if (Util.GetWeaponHeroLevelID(upgradeLast.FromId) >= Util.GetWeaponHeroLevelID(u.FromId))
                continue;
            //已经达到金币要求
            if (upgradeLast.InheritGold - inheritGoldCost <= maxInheritCost && u.InheritGold - inheritGoldCost > maxInheritCost)
            {
                return upgradeLast;
            }
            //玩家等级不能激活下一等级
            if (Util.GetLevel(u.ToId) > maxLevel)
            {
                return upgradeLast;
            }
            upgradeLast = u;
        }
        return null;
    }

    public float getInheritGold(int weaponId)
    {
        WeaponUpgrades ret = GetWeaponMaxUpgradedData(weaponId);
        if (ret == null)
            return 0;
        return ret.InheritGold;
    }

    /// <summary>
    /// Handles picking up weaponId in battle. A slot already holding the same family keeps the
    /// higher id, becomes active and blocks a new copy (freeIdx -2). Otherwise the weapon fills the
    /// first empty slot, or the slot LoseWeapon frees when all are full. The chosen slot goes to
    /// weaponIndex, or to lastGun while the hero is in MeleeAttack.
    /// </summary>
    public void EquipWeqaponInBattle(int weaponId)
    {
        Hero hero = BattleScene.Instance.GetHero();
        if (hero == null)
            return;
        int lose = -1;
        BattleScene.Instance.LootWeaponID = weaponId;

        int freeIdx = -1;
        for (int i = 0; i < hero.weapons.Length; i++)
        {
            BattleWeapon w = hero.weapons[i];
            if (w == null || w.WeaponId == 0)
            {
                if (freeIdx < 0)
                    freeIdx = i;
                continue;
            }
            if (Util.GetOriginalIDEqual(w.WeaponId, weaponId))
            {
                // A picked-up id that is lower or equal leaves the slot unchanged.
                if (w.WeaponId >= weaponId)
                {
                }
                else
                {
                    hero.weapons[i].WeaponId = weaponId;
                }
                if (hero.heroState != HeroState.MeleeAttack)
                {
                    hero.weaponIndex = i;
                }
                else
                {
                    hero.lastGun = i;
                }
                freeIdx = -2;
                lose = i;
                break;
            }
        }

        WeaponData wdata = DataManager.GetBaseWeaponData(weaponId);
        // The new copy starts with full AmmoCapacity and one AmmoBox; it is stored only when
        // freeIdx ends up 0 or more.
        BattleWeapon newW = new BattleWeapon()
        {
            WeaponId = weaponId,
            Ammo = wdata.AmmoCapacity,
            AmmoBox = 1
        };

        newW.WeaponId = weaponId;

        if (freeIdx == -1)
        {
            int idx = LoseWeapon();
            freeIdx = idx;
        }

        if (freeIdx >= 0)
        {
            hero.weapons[freeIdx] = newW;
            if (hero.heroState != HeroState.MeleeAttack)
            {
                hero.weaponIndex = freeIdx;
            }
            else
            {
                hero.lastGun = freeIdx;
            }
            lose = freeIdx;
        }
        //刷新玩家武器伤害显示及声音
        if (MockFights.Instance == null)
            hero.UpdateWeapon(null, true);
        // The HUD is told which slot changed through lose.
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), lose);
    }

    /// <summary>
    ///  捡到武器所在的换位。
    /// </summary>
    /// <returns></returns>
    public int LoseWeapon()
    {
        // Picks slot 1 or 2 to replace with a pickup. With a WeaponType 0 weapon in hand it takes
        // 2 when button 0's Fighting is below button 1's, and 1 otherwise. In other cases it takes
        // 1 if button 0 shows the held weapon's family and 2 if not. That button's weapon is
        // cleared and a refresh is broadcast before the slot is returned.
        int index = 1;
        if (BattleScene.Instance.GetHero().currWeaponData.WeaponType == 0)
        {
            WeaponButton firstButton = BattleUIController.Instance.attackButtons[0];
            WeaponButton secondButton = BattleUIController.Instance.attackButtons[1];
            index = 1;
            if (firstButton.Fighting < secondButton.Fighting)
            {
                index = 2;
            }
        }
        else if(Util.GetOriginalIDEqual(BattleUIController.Instance.attackButtons[0].wd.Id, 
            BattleScene.Instance.GetHero().currWeaponData.Id))
        {
            index = 1;
        }
        else
        {
            index = 2;
        }
        // Buttons are indexed from 0 while the returned slot counts from 1, hence index - 1.
        WeaponButton b = BattleUIController.Instance.attackButtons[index - 1];
        b.wd = null;
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), index);
        return index;
    }
}
