/*
 * Manages the player's partner heroes stored in GameRunningData.Instance.BattleAllPartners.
 * EquipIndex on each entry is -1 when the partner is not equipped, or its battle slot, 0 or 1,
 * when it is. GetPartnerEquiped turns the entries into a slot-ordered pair that has nulls for
 * empty slots. SetPartnerEquip uses that pair to choose a free slot or take one over. Heroes are
 * matched with Util.GetOriginalIDEqual rather than by exact id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PartnerControler
{
    private static PartnerControler m_pIns = null;
    public static PartnerControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new PartnerControler();
            }
            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    /// <summary>
    /// Marks the hero's favorite weapon as bought if it is not already. It then adds an entry that
    /// has this weapon in the first of three weapon slots and starts unequipped. Finally it equips
    /// the hero through the normal slot logic, which also saves.
    /// </summary>
    public void AddNewPartner(int heroId)
    {
        HeroData data = DataManager.GetBaseHeroData(heroId);
        if (!GameRunningData.Instance.WeaponsBuyFlag.Contains(data.FavoriteWeaponID))
        {
            GameRunningData.Instance.WeaponsBuyFlag.Add(data.FavoriteWeaponID);
        }
        GameRunningData.Instance.BattleAllPartners.Add(new BattleHeroData() { HeroId = heroId, Weapons = new BattleWeapon[] { new BattleWeapon() { WeaponId = data.FavoriteWeaponID }, null, null }, EquipIndex = -1 });
        SetPartnerEquip(true, heroId);
    }

    /// <summary>
    /// Always returns at least two entries, where position 0 is slot 0 and position 1 is slot 1,
    /// with null for an empty slot. A single partner in slot 1 gets a null inserted before it; one
    /// in slot 0 gets a null appended. With two or more equipped partners the list is sorted by
    /// EquipIndex and no nulls are added.
    /// </summary>
    public List<BattleHeroData> GetPartnerEquiped() {
        List<BattleHeroData> battledata = new List<BattleHeroData>();
        for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count;i++)
        {
            BattleHeroData _data = GameRunningData.Instance.BattleAllPartners[i];
            if ( _data.EquipIndex != -1)
            {
                battledata.Add(_data);
            }

        }

        if(battledata.Count == 0)
        {
            battledata.Add(null);
            battledata.Add(null);
        }
        else if(battledata.Count == 1)
        {
            if(battledata[0].EquipIndex == 1)//备选队友
            {
                battledata.Insert(0,null);
            }
            else
            {
                battledata.Add(null);
            }
    
        }
        else
        {
            battledata.Sort((BattleHeroData w1, BattleHeroData w2) =>
            {
                return w1.EquipIndex - w2.EquipIndex;
            });
        }
           


        return battledata;
    }

    public void SetPartnerEquip(bool Equip, int heroId)
    {

        // Unequipping frees only the first matching entry. Calls that ask for the current state
        // change nothing, but GameRunningData.Save still runs at the end.
        if (!Equip && GetPartnerEquip(heroId))
        {
            for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; i++)
            {
                BattleHeroData _data = GameRunningData.Instance.BattleAllPartners[i];
                if (Util.GetOriginalIDEqual(_data.HeroId, heroId))
                {
                    _data.EquipIndex = -1;
                    break;
                }
            }
            AudioManager.PlaySound(AudioManager.CharacterOffFilePath, 0.1f, 1f);
        }
        else if (Equip && !GetPartnerEquip(heroId))
        {
            // Chooses the slot to fill. With both empty, slot 0 is used. With one slot taken, the
            // other one is used. With both taken, every partner in slot 1 is set to -1 and the new
            // partner takes slot 1. With more than two equipped partners, no branch matches and
            // index stays -1.
            List<BattleHeroData> _datalist = GetPartnerEquiped();
            int index = -1;
            if (_datalist[0] == null)
            {
                index = 0;
            }
            else if (_datalist[1] == null)
            {
                index = _datalist[0].EquipIndex == 0 ? 1 : 0;
            }
            else if (_datalist.Count == 2)
            {
                for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; i++)
                {
                    BattleHeroData _data = GameRunningData.Instance.BattleAllPartners[i];
                    if (_data.EquipIndex == 1)//卸掉备选
                    {
                        _data.EquipIndex = -1;
                    }
                }
                index = 1;

            }
            // Every matching entry gets the slot. Its first weapon is passed to
            // WeaponControler.RemoveHeroWeaponEquip, so the same weapon is not kept equipped both
            // by this partner and by a hero.
            for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; i++)
            {
                BattleHeroData _data = GameRunningData.Instance.BattleAllPartners[i];
                if (Util.GetOriginalIDEqual(_data.HeroId, heroId))
                {
                    WeaponControler.Instance.RemoveHeroWeaponEquip(_data.Weapons[0].WeaponId);
                    _data.EquipIndex = index;
                }
            }
            AudioManager.PlaySound(DataManager.GetBaseHeroData(heroId).SetBattleSound, 0.1f, 1f);
            AudioManager.PlaySound(AudioManager.CharacterOnFilePath, 0.1f, 1f);

        }
        GameRunningData.Save();
    }

    /// <summary>
    /// Puts an unequipped partner into the given slot and frees any other partner that held that
    /// slot. Unlike the bool overload, this one plays no sound and does not save.
    /// </summary>
    public void SetPartnerEquip(int equipIndex, int heroId)
    {
        if (GetPartnerEquip(heroId))//不可以换位置
        {
            return;
        }

        for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; i++)
        {
            BattleHeroData _data = GameRunningData.Instance.BattleAllPartners[i];

            if (Util.GetOriginalIDEqual(_data.HeroId,heroId) && _data.EquipIndex != -1 )//不可以换位置
            {
                break;
            }

            if (Util.GetOriginalIDEqual(_data.HeroId, heroId))
            {
                _data.EquipIndex = equipIndex;
                WeaponControler.Instance.RemoveHeroWeaponEquip(_data.Weapons[0].WeaponId);
            }
            else if (_data.EquipIndex == equipIndex)
            {
                _data.EquipIndex = -1;
            }
        }

        

    }

    public bool GetPartnerEquip(int heroId) {
        foreach (var e in GameRunningData.Instance.BattleAllPartners)
        {
            if (Util.GetOriginalIDEqual(e.HeroId, heroId) && e.EquipIndex != -1)
            {
                return true;
            }
        }
        return false;
    }

    public BattleHeroData GetParnterBattleData(int heroId)
    {
        foreach (var hero in GameRunningData.Instance.BattleAllPartners)
        {
            if (Util.GetOriginalIDEqual(hero.HeroId, heroId))
            {
                return hero;
            }
        }
        return null;
    }

    /// <summary>
    /// Replaces the whole weapon array of the first matching partner with a new three-slot array
    /// that holds only the given weapon, and does not save.
    /// </summary>
    public void SetPartnerChangeWeapon(int heroId, int weaponid)
    {
        foreach (var e in GameRunningData.Instance.BattleAllPartners)
        {
            if (Util.GetOriginalIDEqual(e.HeroId, heroId))
            {
                e.Weapons = new BattleWeapon[] { new BattleWeapon() { WeaponId = weaponid }, null, null };
                break;
            }
        }

    }

    /// <summary>
    /// True as soon as any stored partner has EquipIndex -1. The loop does not stop early, but the
    /// result is the same.
    /// </summary>
    public bool HavePartnerCanEquip()
    {
        bool havecanequip = false;
        List<BattleHeroData> herobattle = GameRunningData.Instance.BattleAllPartners;
        foreach (BattleHeroData hero in herobattle)
        {
            if (hero.EquipIndex == -1)
            {
                havecanequip = true;
            }
        }

        return havecanequip;
    }
}
