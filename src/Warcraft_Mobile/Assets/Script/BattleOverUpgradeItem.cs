/*
 * Shows one row of the battle-over upgrade list, either for a weapon or for a hero, and runs that
 * row's upgrade purchase. InitData binds the row to an id: a negative id makes it a placeholder
 * that opens a gift offer, and a non-negative id loads the owned item's next upgrade, icon, level
 * bar and price. OnUpgradeClick checks the player level and funds, deducts the cost, records the
 * new upgrade and broadcasts the change. While enabled, the row listens for those upgrade
 * broadcasts and re-runs InitData when the upgraded id matches its own, so it shows the next step.
 */
using UnityEngine;

public class BattleOverUpgradeItem : MonoBehaviour
{
    public int id;

    public WeaponData weaponData;
    public WeaponUpgrades weaponUpgrades;

    public HeroData heroData;
    public HeroUpgrades heroUpgrades;



    public UILabel currLevel;
    public UISlider level;

    public bool isWeapon;
    public Transform root; 
    public PriceIconNew m_Price;

    /// <summary>
    /// The player level saved in prefs, defaulting to 1, is the slider's full scale. For example,
    /// item level 5 with player level 20 gives a bar value of 0.25. Only the child root that
    /// matches the kind (WeaponRoot or HeroRoot) is left active.
    /// </summary>
    public void InitData(bool _isWeapon, int _id)
    {
        int maxDrawLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        this.isWeapon = _isWeapon;
        Transform _rolePrefabTrans = null;
        this.id = _id;
        Transform _parent = this.root.SetChildActive(this.isWeapon ? "WeaponRoot" : "HeroRoot");

        // Negative ids are placeholder slots. They clear all data references, so OnUpgradeClick
        // never reads stale upgrade data. For weapons, -2 gets one label text and any other
        // negative id gets the other.
        if (id < 0)
        {
            weaponData = null;
            weaponUpgrades = null;
            heroData = null;
            heroUpgrades = null;

            if (isWeapon)
            {
                if (id == -2)
                {
                    _parent.GetComponentInChildren<UILabel>().text = "[b]副\n武\n器";
                }
                else
                {
                    _parent.GetComponentInChildren<UILabel>().text = "[b]武\n器";
                }
            }
        }
        else
        {
            // Removes the icon from a previous bind before attaching a new one, because
            // RefreshWeapon and RefreshHero call this again on the same row.
            _parent.DestroyAllChild();
            if (_isWeapon)
            {
                weaponData = DataManager.GetBaseWeaponData(_id);
                // Holds the upgrade record used for the level display, the price and the later
                // purchase. Its FromId gives the current level and its ToId gives the target
                // level.
                this.weaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_id, true);

                heroData = null;
                this.heroUpgrades = null;

                _rolePrefabTrans = PoolManager.Instance.BorrowResource(weaponData.IconPrefab).transform;

                _rolePrefabTrans.GetComponent<Weapon>().updateUI(weaponData, weaponUpgrades);

                int currLevel = Util.GetLevel(weaponUpgrades.FromId);
                this.currLevel.text = currLevel.ToString();
                this.level.value = currLevel * 1.0f / maxDrawLevel;

                m_Price.UpdatePrice(new PriceItem(this.weaponUpgrades.Gold, this.weaponUpgrades.Gems, 0));
            }
            else
            {
                this.weaponData = null;
                this.weaponUpgrades = null;

                heroData = DataManager.GetBaseHeroData(_id);
                this.heroUpgrades = HeroControler.Instance.GetOwnMaxHeroOtherData(_id, true);

                _rolePrefabTrans = PoolManager.Instance.BorrowResource(heroData.PrefabSlotIconPath).transform;

                int currLevel = Util.GetLevel(heroUpgrades.FromId);
                this.currLevel.text = currLevel.ToString();
                this.level.value = currLevel * 1.0f / maxDrawLevel;

                m_Price.UpdatePrice(new PriceItem(this.heroUpgrades.Gold, this.heroUpgrades.Gems, 0));
            }

            // The loop below raises each borrowed sprite's depth by 4, so the icon draws above
            // parts of the row at lower NGUI depths.
            _parent.AttachChild(_rolePrefabTrans);

            foreach (UI2DSprite tempSprite in _rolePrefabTrans.GetComponentsInChildren<UI2DSprite>())
            {
                tempSprite.depth += 4;
            }
        }
    }

    void OnEnable()
    {
        // Listeners are added on enable and released on disable, so only rows that are currently
        // visible react to upgrade broadcasts.
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshHero);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshWeapon);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), RefreshHero);
    }


    void RefreshWeapon(int weaponid)
    {
        // Ids of 0 and below are ignored here. The row is rebound to the broadcast id, not its old
        // one, so after an upgrade it shows the newly owned step.
        if(id > 0 && isWeapon && Util.GetOriginalIDEqual(this.id, weaponid))
        {
            InitData(true, weaponid);
        }
    }

    void RefreshHero(int heroid)
    {
        if(id > 0  && !isWeapon && Util.GetOriginalIDEqual(id, heroid))
        {
            InitData(false, heroid);
        }
    }

    void openGiftDealy()
    {
        GiftControler.Instance.ShowExpGift();
    }

    /// <summary>
    /// A placeholder row (negative id) opens a gift offer: id -2 opens a weapon gift and any other
    /// negative id opens a hero gift of the partner type. If no gift is returned, a "no gift" tip
    /// is shown. When the gift completes, the play-experience view is refreshed.
    /// </summary>
    public void OnUpgradeClick()
    {
        if (id < 0)
        {
            if (id == -2)
            {
                GiftData weaponGift = GiftControler.Instance.ShowWeaponGift(() =>
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
                }, null);
                if (weaponGift == null)
                {
                    (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NoGift);
                }
            }
            else
            {
                GiftData heroGift = GiftControler.Instance.ShowHeroGift((int)CharacterType.HuoBan, () =>
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
                }, null);
                if (heroGift == null)
                {
                    (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NoGift);
                }
            }
        }
        else
        {
            if (isWeapon)
            {
                WeaponUpgrades weaponUpgrades = this.weaponUpgrades;
                if (weaponUpgrades == null)
                    return;
                // The upgrade is refused when its target level is above the player level. The
                // player sees a level-limit tip and an experience gift instead.
                if (Util.GetLevel(weaponUpgrades.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
                {
                    (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
                    openGiftDealy();
                    return;
                }
                if (!Util.CanBuy(weaponUpgrades.Gold, weaponUpgrades.Gems))
                {
                    DialogUIControl.ShowBuyGemsDialog(true, weaponUpgrades.Gold, weaponUpgrades.Gems);
                    return;
                }
                // Funds are deducted only after the Util.CanBuy check has passed. Otherwise the
                // buy-gems dialog opens for the missing amount.
                GameRunningData.Instance.GemSize -= weaponUpgrades.Gems;
                GameRunningData.Instance.GoldSize -= weaponUpgrades.Gold;
                CollectInfoManager.WeaponUpgradeSuccess(weaponData.Name, Util.GetLevel(weaponUpgrades.ToId).ToString());
                AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath);
                GameRunningData.Instance.WeaponsUpgradesFlag[weaponData.Id] = weaponUpgrades.ToId;
                GameRunningData.Instance.AchievementWeaponUpgrades++;
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
                // This broadcast reaches RefreshWeapon on every enabled row, including this one,
                // which then rebinds to the next upgrade step.
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), weaponData.Id);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
            }
            else
            {
                HeroUpgrades heroUpgrades = this.heroUpgrades;
                if (heroUpgrades == null)
                    return;
                if (Util.GetLevel(heroUpgrades.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
                {
                    (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
                    openGiftDealy();
                    return;
                }
                if (!Util.CanBuy(heroUpgrades.Gold, heroUpgrades.Gems))
                {
                    DialogUIControl.ShowBuyGemsDialog(true, heroUpgrades.Gold, heroUpgrades.Gems);
                    return;
                }
                GameRunningData.Instance.GemSize -= heroUpgrades.Gems;
                GameRunningData.Instance.GoldSize -= heroUpgrades.Gold;
                CollectInfoManager.RoleUpgradeSuccess(heroData.Name, Util.GetLevel(heroUpgrades.ToId).ToString());
                AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath);
                // The hero flag is keyed by the original id derived from FromId, while the weapon
                // flag above is keyed by the weapon's base data id.
                GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(heroUpgrades.FromId)] = heroUpgrades.ToId;
                GameRunningData.Instance.AchievementHeroUpgrades++;
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
                // The hero broadcast carries the new ToId, so matching rows rebind to the upgraded
                // hero id.
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_UPGRADE.ToString(), heroUpgrades.ToId);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
            }
        }
    }
}
