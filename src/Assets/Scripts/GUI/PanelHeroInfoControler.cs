/*
 * Drives the hero detail panel: a left info pane and a right pane that switches among info,
 * level-up, star-up and weapon tabs. OnEnable subscribes to the group button event and to
 * broadcasts for hero and weapon upgrades, currency changes, weapon equips and weapon purchases,
 * then re-renders the stored hero; OnDisable removes the same subscriptions. InitUI looks up the
 * hero's equipped weapons in GameRunningData, using the main hero's own set or the matching
 * partner's. Those weapons feed both the weapon tab and the upgrade prompt badges. The arrows step
 * through the owned-hero list of the hero selection panel, and the equip and remove buttons change
 * which hero or partners go into battle.
 */
using UnityEngine;
using Broadcast;

public class PanelHeroInfoControler : BaseWin
{
    public PanelHeroInfoUI panelHeroInfoUI;
    public MainButton mainButton_heroInfo;

    /// <summary>
    /// Hero currently shown. It stays null until InitUI is first given a hero; until then, InitUI
    /// with no argument returns early.
    /// </summary>
    private HeroData _heroData;
		

    /// <summary>
    /// Kept false while InitUI runs, so OnButtonClick re-renders even when the requested tab equals
    /// _lastWith.
    /// </summary>
    private bool mInitFlag;

    /// <summary>
    /// Index of the right-pane tab shown last, or -1 for none. Passing -1 to OnButtonClick matches
    /// no tab and only resets the title.
    /// </summary>
    private int _lastWith = -1;

    private bool mEquip;

    /// <summary>
    /// Equipped weapons of the shown hero, reloaded by InitUI and InitRight_EquipWeapon. For a
    /// partner with no match in BattleAllPartners, the previous array is kept.
    /// </summary>
    private BattleWeapon[] mWeapons;

    public GameObject leftButton;
    public GameObject rightButton;

    public override void OnEnable()
    {
        base.OnEnable();
        MainButton.OnGroupButtonClick += OnButtonClick;

        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon_Upgrade);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshMainButtonPrompt);

        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(), RfreshWeaponUI);

        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), InitRight_EquipWeapon);

        // Re-rendering on every enable brings in changes made while the panel was hidden.
        InitUI();
        RefreshLeftRight();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon_Upgrade);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshMainButtonPrompt);

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(), RfreshWeaponUI);

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), InitRight_EquipWeapon);
    }

    public void InitUI(HeroData heraData = null)
    {
        mInitFlag = false;
        if (heraData != null)
            _heroData = heraData;
        else
        {
            if (_heroData == null)
                return;
        }
        if (_heroData.Type == (int)CharacterType.HuoBan)
        {
            var partnerDatas = GameRunningData.Instance.BattleAllPartners;
            foreach (BattleHeroData bData in partnerDatas)
            {
                // This loop has no break, so the last partner whose original id matches supplies
                // the weapons.
                if (Util.GetOriginalIDEqual(bData.HeroId, _heroData.Id))
                {
                    mWeapons = bData.Weapons;
                }
            }

        }
        else if (_heroData.Type == (int)CharacterType.ZhuJue)
        {
            mWeapons = GameRunningData.Instance.BattleHero.Weapons;
        }

        panelHeroInfoUI.InitLeft_Info(_heroData);
        RefreshMainButtonPrompt();

        // A new hero resets _lastWith and calls the info button's OnClick. A plain refresh replays
        // the last tab, which the cleared init flag lets through.
        if (heraData != null)
        {
            _lastWith = -1;
            mainButton_heroInfo.OnClick();
        }
        else
            OnButtonClick((int)ButtonGroup_PanelHeroInfo.rightButtonGroup, _lastWith);

        RefreshEquip();

        mInitFlag = true;
    }

    /// <summary>
    /// Handles HERO_UPGRADE. It reloads base data for the broadcast id and repaints only the left
    /// pane and the prompts, not the right pane.
    /// </summary>
    public void RefreshUI(int heroId)
    {
        HeroData heroData = DataManager.GetBaseHeroData(heroId);
        _heroData = heroData;
        panelHeroInfoUI.InitLeft_Info(heroData);
        RefreshMainButtonPrompt();
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)ButtonGroup_PanelHeroInfo.rightButtonGroup)
            return;

        // After init, clicking the tab that is already shown does nothing.
        if (mInitFlag && _lastWith == which)
            return;

        // The title is the hero or partner word followed by the tab name.
        string strTitle = _heroData.Type == (int)CharacterType.ZhuJue ? GlobalText.Hero : GlobalText.Partner;
        string HeroProgressType = string.Empty;
        switch ((ButtonGroup_PanelHeroInfo)which)
        {
            case ButtonGroup_PanelHeroInfo.info:
                HeroProgressType = GlobalText.Info;
                panelHeroInfoUI.InitRight_Info(_heroData);
                break;
            case ButtonGroup_PanelHeroInfo.upgradeLevel:
                HeroProgressType = GlobalText.UpgradeLevel;
                panelHeroInfoUI.InitRight_UpgradeLevel(_heroData);
                break;
            case ButtonGroup_PanelHeroInfo.upgradeStar:
                HeroProgressType = GlobalText.UpgradeStar;
                panelHeroInfoUI.InitRight_UpgradeStar(_heroData);
                break;
            case ButtonGroup_PanelHeroInfo.equipWeapon:
                HeroProgressType = GlobalText.EquipWeapon;
                InitRight_EquipWeapon();
                break;
        }
        _lastWith = which;
        GameUIControler.SetTitle(strTitle + HeroProgressType);
    }

    /// <summary>
    /// Handles REFRESH_EQUIPE_WEAPON by redrawing both the weapon tab and the left info.
    /// </summary>
    private void RfreshWeaponUI()
    {
        InitRight_EquipWeapon();

        panelHeroInfoUI.InitLeft_Info(_heroData);
    }

    public void InitRight_EquipWeapon(int weaponId = -1)
    {
        // Re-reads mWeapons before drawing, because this also runs as the WEAPON_BUY_SUCCESS
        // handler.
        panelHeroInfoUI.RightRoot.SetChildActive("EquipWeapon");
        if (_heroData.Type == (int)CharacterType.HuoBan)
        {
            var partnerDatas = GameRunningData.Instance.BattleAllPartners;
            foreach (BattleHeroData bData in partnerDatas)
            {
                if (Util.GetOriginalIDEqual(bData.HeroId, _heroData.Id))
                {
                    mWeapons = bData.Weapons;
                }
            }
        }
        else if (_heroData.Type == (int)CharacterType.ZhuJue)
        {
            mWeapons = GameRunningData.Instance.BattleHero.Weapons;
        }

        if (_heroData.Type == (int)CharacterType.HuoBan)
        {
            // A partner gets one weapon item: items 0 and 2 are hidden, and item 1 shows the
            // partner's first weapon with index 0. This requires mWeapons[0] to be set.
            panelHeroInfoUI.weaponItems[0].gameObject.SetActive(false);
            panelHeroInfoUI.weaponItems[2].gameObject.SetActive(false);
            WeaponData weapondata = DataManager.GetBaseWeaponData(mWeapons[0].WeaponId);
            panelHeroInfoUI.weaponItems[1].Init(weapondata, 0, _heroData);
        }
        else
        {
            for (int i = 0; i < panelHeroInfoUI.weaponItems.Length; i++)
            {
                WeaponData weaponData = null;
                if (i == 0)
                {
                    // Slot 0 of the main hero shows the hero's FavoriteWeaponID whenever that slot
                    // holds any weapon, not the id stored in the slot. Empty slots get a null
                    // weapon.
                    if(mWeapons[i] != null && mWeapons[i].WeaponId!=0) //主角默认武器
                    {
                        weaponData = DataManager.GetBaseWeaponData(_heroData.FavoriteWeaponID);
                    }
                }
                else
                {
                    if (mWeapons[i] != null && mWeapons[i].WeaponId != 0)
                    {
                        weaponData = DataManager.GetBaseWeaponData(mWeapons[i].WeaponId);
                    }
                }

                panelHeroInfoUI.weaponItems[i].gameObject.SetActive(true);
                panelHeroInfoUI.weaponItems[i].Init(weaponData, i, _heroData);
            }
        }

        RefreshMainButtonPrompt();
    }

    public void RefreshWeapon_Upgrade(int weaponId)
    {
        // Handles WEAPON_UPGRADE by reinitialising only the items whose base id equals the
        // upgraded weapon.
        for (int i = 0; i < (int)EquipedWeaponIndex.count; i++)
        {
            WeaponItemScript_PanelHero weaponItem = panelHeroInfoUI.weaponItems[i];
            if (weaponItem.weaponBaseId == weaponId)
            {
                WeaponData weaponData = DataManager.GetBaseWeaponData(weaponId);
                panelHeroInfoUI.weaponItems[i].Init(weaponData, i, _heroData);
            }
        }
    }

    public void RefreshMainButtonPrompt()
    {
        bool heroLevelPrompt;
        bool heroStarPrompt;
        bool weaponPromptTmp = false;

        heroLevelPrompt = HeroControler.Instance.HeroLevelPrompt(_heroData.Id);
        heroStarPrompt = HeroControler.Instance.HeroStarPrompt(_heroData.Id);

        if (mWeapons != null)
        {

            // The weapon badge is true when any equipped weapon has a level or star prompt; the
            // loop stops at the first hit.
            foreach (BattleWeapon weapon in mWeapons)
            {
                if (weapon != null&& weapon.WeaponId!=0)
                {
                    bool weaponLevelPrompt = WeaponControler.Instance.WeaponLevelPrompt(weapon.WeaponId);
                    bool weaponStarPrompt = WeaponControler.Instance.WeaponStarPrompt(weapon.WeaponId);

                    weaponPromptTmp = weaponLevelPrompt || weaponStarPrompt;
                    if (weaponPromptTmp)
                        break;
                }

            }
        }
        panelHeroInfoUI.RefreshMainButtonPrompt(heroLevelPrompt, heroStarPrompt, weaponPromptTmp);
    }
    public void RefreshEquip()
    {
        mEquip = false;
        // The main hero counts as equipped when the battle hero has the same original id, and
        // never shows a remove button. A partner shows remove while equipped, and equip is shown
        // whenever the hero is not equipped.
        if (_heroData.Type == (int)CharacterType.ZhuJue)
        {
            if (Util.GetOriginalIDEqual(GameRunningData.Instance.BattleHero.HeroId, _heroData.Id))
            {
                mEquip = true;
            }
            panelHeroInfoUI.btn_Remove.SetActive(false);
            panelHeroInfoUI.icon_Equiped.SetActive(mEquip);
        }
        else if (_heroData.Type == (int)CharacterType.HuoBan)
        {
            mEquip = PartnerControler.Instance.GetPartnerEquip(_heroData.Id);
            panelHeroInfoUI.btn_Remove.SetActive(mEquip);
            panelHeroInfoUI.icon_Equiped.SetActive(false);
        }
        panelHeroInfoUI.btn_Equip.SetActive(!mEquip);
    }



    public void Invoke_Back()
    {
        CloseOwn();
    }

    public void Invoke_Right()
    {
        if (HudManager.Instance.GetHud(HudType.PanelHero) == null)
            return;

        PanelHeroSelControler controler = HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler;
        // Steps forward through the selection panel's owned heroes and wraps at the end: with 3
        // heroes, index 2 goes to 0. It then clicks that hero's icon.
        controler.currId++;
        if (controler.currId > controler.heroDatas_own.Count - 1)
        {
            controler.currId = 0;
        }

        controler.heroIconList[controler.currId].OnClick();
    }

    public void Invoke_Left()
    {
        if (HudManager.Instance.GetHud(HudType.PanelHero) == null)
            return;
        PanelHeroSelControler controler = HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler;
        // Steps backward and wraps: index 0 goes to Count - 1.
        controler.currId--;
        if (controler.currId < 0)
        {
            controler.currId = controler.heroDatas_own.Count - 1;
        }

        controler.heroIconList[controler.currId].OnClick();
    }

    public void RefreshLeftRight()
    {
        if (HudManager.Instance.GetHud(HudType.PanelHero) == null)
            return;
        PanelHeroSelControler controler = HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler;
        // The arrows appear only when more than one hero is owned.
        leftButton.SetActive(controler.heroDatas_own.Count > 1);
        rightButton.SetActive(controler.heroDatas_own.Count > 1);
    }

    public void Invoke_Equip()
    {
        if (_heroData.Type == (int)CharacterType.ZhuJue)
        {
            BattleWeapon[] weapons = GameRunningData.Instance.BattleHero.Weapons;
            // Swaps in the main hero by replacing BattleHero while keeping its weapon array. Slot
            // 0 then takes this hero's favourite weapon, and the data is saved. The cast below
            // requires the PanelHero hud to be open.
            GameRunningData.Instance.BattleHero = new BattleHeroData() { HeroId = _heroData.Id, Weapons = weapons,EquipIndex=0 };
            GameRunningData.Instance.BattleHero.Weapons[0].WeaponId = _heroData.FavoriteWeaponID;

            GameRunningData.Save();
        }
        else
        {
            PartnerControler.Instance.SetPartnerEquip(true, _heroData.Id);
        }
        RefreshEquip();

        ((PanelHeroSelControler)HudManager.Instance.GetHud(HudType.PanelHero).BaseWin).RefreshAllHero(_heroData.Id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
    }

    public void Invoke_Remove()  //卸下伙伴
    {
        // Only partners can be removed; for the main hero nothing happens.
        if (_heroData.Type == (int)CharacterType.HuoBan)
        {
            PartnerControler.Instance.SetPartnerEquip(false, _heroData.Id);
            RefreshEquip();
            ((PanelHeroSelControler)HudManager.Instance.GetHud(HudType.PanelHero).BaseWin).RefreshAllHero(_heroData.Id);
        }
    }

}
