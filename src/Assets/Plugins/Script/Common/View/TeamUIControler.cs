/*
 * Team-setup screen that shows the lead character and two partner slots, each with an overall
 * value, a portrait or icon, and a row of weapon items. While enabled it listens for three
 * broadcast messages. Weapon-refresh and hero-buy rebuild every slot through InitData, and
 * hero-change swaps one character through ChangeHero. InitData passes each character to
 * InitCharacter, which picks the slot's transform and item array and then hands off to InitWeapon.
 * The partner buttons store the pressed slot in PartnerIndex, so ChangeHero knows which slot a
 * chosen partner fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamUIControler : BaseWin
{
    public Transform heroItem;
    public WeaponItemScript_PanelHero[] heroWeaponItems;
    public Transform[] partnerItem;
    public WeaponItemScript_PanelHero[] partner0WeaponItems;
    public WeaponItemScript_PanelHero[] partner1WeaponItems;

    /// <summary>
    /// Set by InitCharacter from whether the slot's data was null at the last render.
    /// InvokeOpenToPartner0/1 read it to choose between the gift offer and the selection panel.
    /// </summary>
    bool mPartner0EmptyFlag = false;
    bool mPartner1EmptyFlag = false;

    public bool closeFlag = false;
    /// <summary>
    /// Slot (0 or 1) set by the last partner button that opened the selection panel, and read by
    /// ChangeHero. The gift branch of those buttons leaves it unchanged.
    /// </summary>
    int PartnerIndex = 0;

    public override void OnEnable ()
    {
        base.OnEnable();
        GameUIControler.SetTitle("队伍配置");
        closeFlag = false;
        // Each listener is removed in OnDisable with the same key and handler, so every
        // enable/disable pair leaves no extra subscription.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(), InitData);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), ChangeHero);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), BuyGiftSuccess);
        InitData();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EQUIPE_WEAPON.ToString(), InitData);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), ChangeHero);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), BuyGiftSuccess);
    }
    /// <summary>
    /// The bought hero id is ignored, and any purchase rebuilds all slots.
    /// </summary>
    void BuyGiftSuccess(int heroId)
    {
        InitData();
    }
    void InitData()
    {
        BattleHeroData battleHero = GameRunningData.Instance.BattleHero;
        // -2 selects the lead slot. Partners pass their list position, and only 0 and 1 map to a
        // slot, so the equipped list must hold at most two entries. The lead path has no null
        // check, so BattleHero must be set.
        InitCharacter(battleHero, -2);
        List<BattleHeroData> battlePartners = PartnerControler.Instance.GetPartnerEquiped();
        for(int i=0;i< battlePartners.Count; i++)
        {
            BattleHeroData battlePartner = battlePartners[i];
            InitCharacter(battlePartner, i);
        }
    }
    void InitCharacter(BattleHeroData _characterData,int index)
    {
        Transform heroTrans = null;
        WeaponItemScript_PanelHero[] itemList = null;
        if (index == -2)
        {
            heroTrans = heroItem;
            itemList = heroWeaponItems;
        }
        else
        {
            if (index == 0)
            {
                heroTrans = partnerItem[0];
                itemList = partner0WeaponItems;
                // An empty partner slot shows EmptyRoot and returns before the portrait and weapon
                // setup.
                mPartner0EmptyFlag = _characterData == null;
            }
            else if (index == 1)
            {
                heroTrans = partnerItem[1];
                itemList = partner1WeaponItems;
                mPartner1EmptyFlag = _characterData == null;
            }
            if (_characterData == null)
            {
                heroTrans.parent.transform.SetChildActive("EmptyRoot");
                return;
            }
            else
            {
                heroTrans.parent.transform.SetChildActive("partnerRoot");
            }
        }
        HeroData data = DataManager.GetBaseHeroData(_characterData.HeroId);
        for (int j = 0; j < heroTrans.childCount; j++)
        {
            GameObject go = heroTrans.GetChild(j).gameObject;
            if (go.name.Equals("FightingText"))
                go.GetComponent<UILabel>().text = HeroControler.Instance.GetCurFinalOverall(data).ToString();
            else if (go.name.Equals("ItemRoot"))
            {
                if (data.Type == (int)CharacterType.ZhuJue)
                {
                    Util.ShowHero(data, data.FavoriteWeaponID, go.transform, false);
                }
                else
                {
                    Transform heroIconPrefab = PoolManager.Instance.BorrowResource(data.PrefabSlotIconPath).transform;
                    // Old children are cleared before the borrowed icon is attached, so the icon
                    // is not among those removed. Its sprites are then raised by 3 depth units, so
                    // a depth of 5 becomes 8.
                    go.transform.DestroyAllChild();
                    go.transform.AttachChild(heroIconPrefab);
                    foreach (UI2DSprite uiSprite in go.GetComponentsInChildren<UI2DSprite>())
                        uiSprite.depth += 3;
                }
            }
        }
        InitWeapon(itemList, _characterData);
    }

    void InitWeapon(WeaponItemScript_PanelHero[] _weaponItems,BattleHeroData _battle)
    {
        // The loop walks the UI items, not the weapon array, so Weapons must be at least as long
        // as _weaponItems. For example, three items and Weapons [a, null, b] give items 0 and 2
        // their weapon data and item 1 null.
        for (int i = 0; i < _weaponItems.Length; i++)
        {
            HeroData data = DataManager.GetBaseHeroData(_battle.HeroId);
            if (_battle.Weapons[i] != null)
            {
                WeaponData weaponData = DataManager.GetBaseWeaponData(_battle.Weapons[i].WeaponId);
                _weaponItems[i].Init(weaponData, i, data);
            }
            else
            {
                _weaponItems[i].Init(null, i, data);
            }
        }
    }

    void ChangeHero(int heroID)
    {
        HeroData heroData = DataManager.GetBaseHeroData(heroID);
        if (heroData.Type == (int)CharacterType.ZhuJue)
        {
            // The current weapons array is reused, with slot 0 overwritten by the new hero's
            // favorite weapon. The old and new BattleHeroData therefore share one array, the other
            // slots keep their weapons, and EquipIndex resets to 0.
            BattleWeapon[] weapons = GameRunningData.Instance.BattleHero.Weapons;
            weapons[0] = new BattleWeapon() { WeaponId = heroData.FavoriteWeaponID };
            GameRunningData.Instance.BattleHero = new BattleHeroData() { HeroId = heroData.Id, Weapons = weapons, EquipIndex = 0 };
            InitCharacter(GameRunningData.Instance.BattleHero, -2);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
        }
        else if (heroData.Type == (int)CharacterType.HuoBan)
        {
            // Uses the slot remembered from the button press. Types other than ZhuJue and HuoBan
            // do nothing.
            PartnerControler.Instance.SetPartnerEquip(PartnerIndex, heroID);
            InitCharacter(PartnerControler.Instance.GetParnterBattleData(heroID), PartnerIndex);
        }
    }

    public void InvokeOpenToHero()
    {
        PanelHeroSelControler heroSelControler = HudManager.Instance.OpenHud(HudType.PanelChangeHero).BaseWin as PanelHeroSelControler;
        heroSelControler.InitHeros((int)CharacterType.ZhuJue);
    }
    public void InvokeOpenToPartner0()
    {
        // The gift is offered only when this slot rendered empty, no owned partner can be
        // equipped, and an unbought partner exists. Otherwise the selection panel opens for slot
        // 0.
        if (mPartner0EmptyFlag && !PartnerControler.Instance.HavePartnerCanEquip() && GiftControler.Instance.ShowHeroNotBuy((int)CharacterType.HuoBan).Count > 0)
        {
            GiftData giftData = GiftControler.Instance.ShowHeroGift((int)CharacterType.HuoBan);
            CollectInfoManager.Click_GiftIAP_TeamRole(new string[] { giftData.TalkingDataID });
        }
        else
        {
            PartnerIndex = 0;
            PanelHeroSelControler heroSelControler = HudManager.Instance.OpenHud(HudType.PanelChangeHero).BaseWin as PanelHeroSelControler;
            heroSelControler.InitHeros((int)CharacterType.HuoBan);
        }
    }
    public void InvokeOpenToPartner1()
    {
        if (mPartner1EmptyFlag && !PartnerControler.Instance.HavePartnerCanEquip() && GiftControler.Instance.ShowHeroNotBuy((int)CharacterType.HuoBan).Count > 0)
        {
            GiftData giftData = GiftControler.Instance.ShowHeroGift((int)CharacterType.HuoBan);
            CollectInfoManager.Click_GiftIAP_TeamRole(new string[] { giftData.TalkingDataID });
        }
        else
        {
            PartnerIndex = 1;
            PanelHeroSelControler heroSelControler = HudManager.Instance.OpenHud(HudType.PanelChangeHero).BaseWin as PanelHeroSelControler;
            heroSelControler.InitHeros((int)CharacterType.HuoBan);
        }
    }
}
