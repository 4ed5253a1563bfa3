/*
 * Lets the player pick a weapon for one slot of a hero. InitUI collects the owned weapons the hero
 * may use, and RefreshUI fills the grid with icons filtered by attack type. RefreshEquipeWeapon
 * writes the choice into save data, then closes the window. While enabled, group 9 clicks from
 * MainButton pick the attack type filter. Partners are limited to their favorite weapon's type and
 * change weapons through PartnerControler; the main hero fills slot mweaponIndex of
 * BattleHero.Weapons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PanelHeroWeaponChangeControler : BaseWin
{
    public Transform weaponUIGrid;
    public List<WeaponData>       weaponDatas_own;
    public List<WeaponIconScript> weaponIconList;

    private int mweaponIndex;
    private HeroData heroData;

    /// <summary>
    /// Last filter applied by a click. -2 is reset in OnEnable, so the first click after opening
    /// always refreshes unless its value is -2.
    /// </summary>
    private int _lastWitch = -2;

    #region 刷新同步
    public override void OnEnable()
    {
        base.OnEnable();
        MainButton.OnGroupButtonClick += OnButtonClick;
        _lastWitch = -2;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }
    #endregion


    public void InitUI(int weaponIndex, HeroData heroData)
    {
        gameObject.SetActive(true);
        this.heroData = heroData;
        mweaponIndex = weaponIndex;
        weaponIconList = new List<WeaponIconScript>();
        weaponDatas_own = new List<WeaponData>();
        
        List<WeaponData> _allWeaponData = WeaponControler.Instance.GetAllWeaponDataShouldShow();

        // Partners may only take weapons of the same WeaponType as their favorite weapon.
        int _topWeaponType = DataManager.GetBaseWeaponData(heroData.FavoriteWeaponID).WeaponType;
        for(int i = 0 ; i < _allWeaponData.Count; i ++)
        {
            WeaponData _data = _allWeaponData[i];
            int _originalId = Util.GetOriginalID(_data.Id);
            if (heroData.Type == (int)CharacterType.HuoBan)
            {
                if (Util.IsHaveWeapon(_originalId) && _data.WeaponType == _topWeaponType)
                {
                    weaponDatas_own.Add(_data);
                }
            }else
            {
                // The main hero may take any owned weapon whose WeaponType is not 0.
                if (Util.IsHaveWeapon(_originalId) && _data.WeaponType != 0)
                {
                    weaponDatas_own.Add(_data);
                }
            }
            
        }

        RefreshUI(-1);
    }

    public void RefreshUI(int attackType = -1)
    {
        // The scroll panel springs back to (0, 22, 0) with strength 13 before the grid is
        // refilled.
        SpringPanel.Begin(weaponUIGrid.parent.gameObject, new Vector3(0, 22, 0), 13f);

        List<WeaponData> models = new List<WeaponData>();
        for (int i = 0; i < weaponDatas_own.Count; i++)
        {
            WeaponData _data = weaponDatas_own[i];
            int _originalId = Util.GetOriginalID(_data.Id);
            // -1 means no attack filter, but WeaponType 0 is still excluded; either way the list
            // is narrowed from weaponDatas_own.
            if (attackType != -1)
            {
                if (Util.IsHaveWeapon(_originalId) && _data.AttackType == attackType)
                {
                    models.Add(_data);
                }
            }
            else
            {
                if (Util.IsHaveWeapon(_originalId) && _data.WeaponType != 0)
                {
                    models.Add(_data);
                }
            }

        }


        weaponUIGrid.DestroyAllChild();

        for (int i = 0; i < models.Count; i++)
        {
            WeaponData _data = models[i];

            Transform _obj = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewFilePath).transform;
            weaponUIGrid.AttachChild(_obj, true);
            WeaponIconScript _script = _obj.GetComponent<WeaponIconScript>();
            weaponIconList.Add(_script);
            // The index passed is the position within the filtered list.
            _script.InitData(i, _data, false , false);
        }
    }
    

    public void OnButtonClick(int Group, int which)
    {
        // Only buttons of group 9 act as the attack type filter.
        if (Group != 9)
        {
            return;
        }
        // Clicking the filter that is already applied does nothing.
        if (_lastWitch == which)
        {
            return;
        }
        RefreshUI(which);
        _lastWitch = which;

    }


    /// <summary>
    /// 替换武器到当前
    /// </summary>
    /// <param name="weaponData"></param>
    public void RefreshEquipeWeapon(WeaponData weaponData)
    {
        if (heroData.Type == (int)CharacterType.HuoBan)  //队友，它没有武器槽设定
        {
            PartnerControler.Instance.SetPartnerChangeWeapon(heroData.Id, weaponData.Id);
        }
        else
        {
            // If the chosen weapon already sits in any slot, nothing is changed, saved or closed.
            foreach (BattleWeapon _battleWeapon in GameRunningData.Instance.BattleHero.Weapons)
            {
                if (_battleWeapon != null)
                {
                    if (_battleWeapon.WeaponId == weaponData.Id)
                    {
                        return;
                    }
                }
            }
            // The slot chosen when the window opened is replaced with a new BattleWeapon for the
            // picked weapon.
            GameRunningData.Instance.BattleHero.Weapons[mweaponIndex] = new BattleWeapon() { WeaponId = weaponData.Id };
        }

        
        // Saving happens before the broadcast, so listeners of REFRESH_EQUIPE_WEAPON see the
        // stored choice.
        GameRunningData.Save();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString());
        CloseOwn();
    }



}
