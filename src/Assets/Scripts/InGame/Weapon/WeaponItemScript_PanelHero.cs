/*
 * Weapon slot on a hero panel: Init fills the slot from a WeaponData, or shows the empty state
 * when it is null, and records the slot index and hero for the click handlers. Clicks open the
 * weapon change panel, swap in the weapon currently shown by the weapon info panel, or open that
 * info panel for upgrading; a successful swap redraws the slot through Init. RefreshPrompt shows a
 * marker when the weapon controller reports a level or star prompt.
 */
using UnityEngine;
using System;

public class WeaponItemScript_PanelHero : MonoBehaviour
{
    public GameObject equipRoot;
    public GameObject emptyRoot;

    public Transform weaponRoot;
    public Transform attributeRestraint;
    public UILabel levelText;
    public Transform starsRoot;
    public Transform starsBg;
    public UILabel weaponName;
    public UILabel changeText;
    public GameObject prompt;
    
    public UI2DSprite qualityBg;
    public Sprite[] m_bgSprites;

    /// <summary>
    /// Id of the shown weapon; left unchanged when Init receives null.
    /// </summary>
    public int weaponBaseId;

    private WeaponData mWeaponData;
    private int mWeaponIndex;
    public HeroData heroData ;

    public void Init(WeaponData _weaponData, int index, HeroData heroData)
    {
        // The previous icon is cleared first, so an empty slot shows no stale weapon.
        weaponRoot.DestroyAllChild();
        this.heroData = heroData;
        mWeaponIndex = index;
        // emptyRoot is optional; equipRoot is required and always toggled opposite to it.
        if (emptyRoot != null)
        {
            emptyRoot.SetActive(_weaponData == null);
        }
        // 装备root，与空root互斥
        equipRoot.SetActive(_weaponData != null);

        // With a null weapon the slot stays empty and mWeaponData keeps the value from any earlier
        // call.
        if (_weaponData == null)
        {
            return;
        }

        weaponBaseId = _weaponData.Id;
        mWeaponData = _weaponData;

        weaponName.text = _weaponData.Name;

        if (!String.IsNullOrEmpty(_weaponData.IconPrefab))
        {
            GameObject icon = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab);
            Transform iconTrans = icon.transform;

            // 特殊处理，增大RGB深度，防止与流光特效冲突
            UI2DSprite[] spriteList = iconTrans.GetComponentsInChildren<UI2DSprite>();
            foreach (UI2DSprite sprite in spriteList)
            {
                // Raising every sprite depth by 5 keeps the weapon art above the flowing-light
                // effect.
                sprite.depth +=5;
            }

            weaponRoot.AttachChild(iconTrans);
            iconTrans.localPosition = Vector3.zero;
            iconTrans.localRotation = Quaternion.identity;
            iconTrans.localEulerAngles = Vector3.zero;
            // Pooled transforms are reset, and the icon is scaled to 0.6 of its prefab size to fit
            // the slot.
            iconTrans.localScale = Vector3.one * 0.6f;

            iconTrans.GetComponent<Weapon>().updateUI(_weaponData);
        }
        //显示克制武器属性
        if (attributeRestraint != null)
        {
            attributeRestraint.SetChildActive(_weaponData.AttackType.ToString());
        }
        if (qualityBg != null)
        {
            // Quality is 1-based: quality 1 uses m_bgSprites[0]; a quality above the array length
            // logs an error and keeps the old sprite.
            if (_weaponData.Quality > m_bgSprites.Length)//数据错误
            {
                Debug.LogError("Data of weapon quality is wrong!!!");
            }
            else
            {
                qualityBg.sprite2D = m_bgSprites[_weaponData.Quality - 1];
            }
        }
        if (changeText != null)
        {
            // WeaponType 0 gets the exclusive-weapon label, all other types the tap-to-replace
            // label.
            if (_weaponData.WeaponType == 0)
            {
                changeText.text = "专属武器";
            }
            else
            {
                changeText.text = "点击替换";
            }
        }
        //显示武器星级
        int maxStarID = Util.GetCurMaxStarID(true,_weaponData.Id);
        maxStarID = Util.GetWeaponHeroLevelID(maxStarID);
        starsRoot.SetChildActiveForStar(maxStarID);
        starsBg.SetChildActiveForStar(Util.GetMaxStar(true, _weaponData.Id));        

        //显示武器等级
        levelText.gameObject.SetActive(true);
        levelText.text = Util.GetLevel(Util.GetCurrMaxID(true, _weaponData.Id)).ToString();

        RefreshPrompt();
    }

    public void RefreshPrompt()
    {
        bool show = false;

        // Either prompt turns the marker on; mWeaponData must already be set by a non-null Init.
        bool levelPrompt = WeaponControler.Instance.WeaponLevelPrompt(mWeaponData.Id);
        bool starPrompt = WeaponControler.Instance.WeaponStarPrompt(mWeaponData.Id);

        show = levelPrompt || starPrompt;

        if (prompt != null)
        {
            prompt.SetActive(show);
        }
        
    }

    #region 点击响应

    public void Invoke_ChangeWeapon()
    {
        // Weapons of WeaponType 0 can't be swapped; a tip is shown instead.
        if (mWeaponData != null && mWeaponData.WeaponType == 0)
        {
            SimpleDialog dialog = ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin);
            dialog.ShowTips(GlobalText.ChangeWeaponTip);
        }
        else
        {
            if (heroData.Type == (int)CharacterType.ZhuJue)//主角
            {
                ((PanelHeroWeaponChangeControler)HudManager.Instance.OpenHud(HudType.PanelChangeWeapon).BaseWin).InitUI(mWeaponIndex, heroData);
            }
            else
            {
                ((PanelHeroWeaponChangeControler)HudManager.Instance.OpenHud(HudType.PanelChangeWeapon).BaseWin).InitUI(mWeaponIndex, heroData);

            }
        }

    }

    public void Invoke_ChangeWeaponFromWeaponInfo()
    {
        // closeFlag blocks a second swap while the select panel is closing; with no weapon shown
        // in the info panel nothing happens.
        if (((TeamUIControler)HudManager.Instance.GetHud(HudType.PanelWeaponSelect).BaseWin).closeFlag) return;
        WeaponData data = ((PanelWeaponInfoControler)HudManager.Instance.GetHud(HudType.PanelWeaponInfo).BaseWin)._weaponData;
        if (data == null) return;

        if (mWeaponData != null && mWeaponData.WeaponType == 0)
        {
            SimpleDialog dialog = ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin);
            dialog.ShowTips(GlobalText.ChangeWeaponTip);
        }
        else
        {
            if (heroData.Type == (int)CharacterType.ZhuJue)//主角
            {
                // For the protagonist the new weapon must share WeaponType with the hero's
                // favorite weapon, otherwise a tip is shown and nothing changes.
                if (data.WeaponType != DataManager.GetBaseWeaponData(heroData.FavoriteWeaponID).WeaponType)
                {
                    SimpleDialog dialog = ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin);
                    dialog.ShowTips(GlobalText.NotFavoriteWeapon);
                    return;
                }
                PartnerControler.Instance.SetPartnerChangeWeapon(heroData.Id, data.Id);
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), data.Id);
            }
            else
            {
                // For any other hero the battle hero's weapon at this slot index is replaced.
                GameRunningData.Instance.BattleHero.Weapons[mWeaponIndex] = new BattleWeapon { WeaponId = data.Id };
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), data.Id);
            }

            AudioManager.PlaySound(AudioManager.ChangeWeaponFilePath, 0.1f, 1f);
            RefreshUI(data.Id);
            // The select panel closes after 0.5 s via Invoke; the flag set next guards that delay.
            HudManager.Instance.GetHud(HudType.PanelWeaponSelect).BaseWin.Invoke("CloseOwn", 0.5f);
            ((TeamUIControler)HudManager.Instance.GetHud(HudType.PanelWeaponSelect).BaseWin).closeFlag = true;
        }
    }

    private void RefreshUI(int weaponID)
    {
        var data = DataManager.GetBaseWeaponData(weaponID);
        Init(data, mWeaponIndex, heroData);
    }

    public void Invoke_UpgradeWeapon()
    {
        // Upgrading is locked before level 3; the tip names the zone index of level 3.
        if(GameRunningData.Instance.CurrLevel < 3)
        {
            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(String.Format(GlobalText.UnLockTips,DataManager.Levels.GetObject(3).ZoneId_Index));
            return;
        }
        if (mWeaponData == null) return;
        ((PanelWeaponInfoControler)HudManager.Instance.OpenHud(HudType.PanelWeaponInfo).BaseWin).InitUI(mWeaponData);
    }
    #endregion
}
