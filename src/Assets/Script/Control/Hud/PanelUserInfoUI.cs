/*
 * Fills the player profile window: combat power, name and ID, level and experience bar, VIP
 * badges, the battle hero's icon, and scroll lists of owned heroes, partners and weapons.
 * InitAllData does the whole fill. OnEnable runs it once and then listens for experience and gift
 * broadcasts so the window refreshes while open; OnDisable releases the same two listeners. Each
 * list is rebuilt from scratch by destroying its children and attaching pooled icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelUserInfoUI : BaseWin
{
    public UILabel fighting;

    public UILabel userName;
    public UILabel userID;
    public UISlider experienceBar;
    public UILabel experienceText;
    public UILabel playerLevel;
    public Transform VipBtn;

    public Transform heroRoot;
    public Transform ownHeroScrollView;
    public Transform ownPartnerScrollView;
    public Transform ownWeaponScrollView;
    public GameObject shouchongGift;

    public void InitAllData() {
        RefreshGift();
        fighting.text = FightingControler.GetAllFighting().ToString();

        this.ReFreshUName();

        // Saved values fall back to level 1 and 0 experience when nothing is stored.
        int _level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        int _experience = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
        PlayerUpgradesData _playerUpgradesData = null;
        // Levels from 60 up read upgrade row 59, so level 72 shows its experience against row 59's
        // requirement.
        if (_level >= 60)
        {
            _playerUpgradesData = DataManager.PlayerUpgrades.GetObject(59);
        }
        else
        {
            _playerUpgradesData = DataManager.PlayerUpgrades.GetObject(_level);
        }


        experienceText.text = string.Format(GlobalText.LevelText, _experience, _playerUpgradesData.Experience);

        playerLevel.text = _level.ToString();
        // The fill ratio is current experience over required experience; for example, 150 of 300
        // gives 0.5.
        this.experienceBar.value = (float)_experience / (float)_playerUpgradesData.Experience;



        int day1 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1);
        int day2 = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2);
        var vip1 = VipBtn.FindChild("1");
        var vip2 = VipBtn.FindChild("2");
        // Each badge shows only while it has days left, and its "Text1" child shows the day count.
        if (day1 > 0)
        {
            vip1.gameObject.SetActive(true);
            vip1.FindChild("Text1").GetComponent<UILabel>().text = day1.ToString();
        }
        else {
            vip1.gameObject.SetActive(false);
        }

        if (day2 > 0)
        {
            vip2.gameObject.SetActive(true);
            vip2.FindChild("Text1").GetComponent<UILabel>().text = day2.ToString();
            // When both badges show, the second moves to x = 113 beside the first. When it is
            // alone, it takes the first badge's spot.
            if (day1 > 0)
            {
                vip2.localPosition = new Vector3(113,0,0);
            }
            else {
                vip2.localPosition = Vector3.zero;
            }
            
        }
        else {
            vip2.gameObject.SetActive(false);
        }
        if (day2 <= 0 && day1 <= 0)
        {
            // With no VIP days at all, child "0" of the button is activated instead.
            VipBtn.SetChildActive("0");
        }

        
        HeroData battleHeroData = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
        var go = PoolManager.Instance.BorrowResource(battleHeroData.PrefabSlotIconPath);
        // The old icon is destroyed before the new one is attached, so only the battle hero's icon
        // remains.
        heroRoot.DestroyAllChild();
        heroRoot.AttachChild(go.transform,true);
        var uiSprites = go.GetComponentsInChildren<UI2DSprite>();
        foreach (var sprite in uiSprites)
        {
            // Raises every sprite in the icon 4 depth levels above the prefab's own values.
            sprite.depth = sprite.depth + 4;
        }
        // Called twice: the default type fills the hero list, and type 200 fills the partner list.
        RefreshHeroScrollView();
        RefreshHeroScrollView(200);
        RefreshWeaponScrollView();
    }

    private void RefreshHeroScrollView(int _heroType = (int)CharacterType.ZhuJue)
    {
        List<HeroData> allOwnedHero = HeroControler.Instance.getAllBuyHeroData(_heroType);
        //创建展示英雄列表Scroll_View
        Transform rootTrans = _heroType == 100 ? ownHeroScrollView : ownPartnerScrollView;
        rootTrans.DestroyAllChild();
        for (int i = 0; i < allOwnedHero.Count; ++i)
        {

            HeroData _tempHeroData = allOwnedHero[i];
            Transform prefab = PoolManager.Instance.BorrowResource(PoolManager.IconSmallUIFilePath).transform;
            rootTrans.AttachChild(prefab, true);
            SlotData _heroData = new SlotData();
            // Hero icons use slot type 6 with quality 0 and carry the hero id; weapon icons below
            // use type 7.
            _heroData.Quality = 0;
            _heroData.Type = 6;
            _heroData.ExtraData = _tempHeroData.Id;
            prefab.GetComponent<ScrollViewIcon_UserInfo>().Init(_heroData);
            prefab.name = _tempHeroData.Id.ToString();
            // Icons are spaced 73 units apart, so the fourth icon (i = 3) sits at x = 219.
            prefab.localPosition = new Vector3(73 * i, 0);
        }
    }

    private void RefreshWeaponScrollView() {
        List<WeaponData> allWeaponList = WeaponControler.Instance.getAllBuyWeaponData();

        ownWeaponScrollView.DestroyAllChild();
        // Springs the weapon list's parent back to a fixed position before the list is refilled.
        SpringPanel.Begin(ownWeaponScrollView.parent.gameObject, new Vector3(0, -6.9f, 0), 13);
        for (int i = 0; i < allWeaponList.Count; i++)
        {
            WeaponData _weaponData = allWeaponList[i];
            Transform prefab = PoolManager.Instance.BorrowResource(PoolManager.IconSmallUIFilePath).transform;
            ownWeaponScrollView.AttachChild(prefab, true);
            SlotData _weaponSlotData = new SlotData();
            _weaponSlotData.Quality = _weaponData.Quality;
            _weaponSlotData.Type = 7;
            _weaponSlotData.ExtraData = _weaponData.Id;
            prefab.GetComponent<ScrollViewIcon_UserInfo>().Init(_weaponSlotData);
            prefab.name = _weaponData.Id.ToString();
            // Weapon icons are spaced 76 units apart.
            prefab.localPosition = new Vector3(76 * i, 0);
        }
    }

    public void OpenVIP() {
        // Does nothing unless the game UI controller exists. Otherwise this window closes before
        // the VIP screen opens.
        if (GameUIControler.m_pIns != null)
        {
            this.CloseOwn();
            GameUIControler.m_pIns.InvokeOpenVIP();
        }
    }

    private void ReFreshUName() {
        // Unregistered players see the battle hero's name, and a fixed placeholder in place of an
        // ID.
        if (UserAccount.Instance.IsRegisted)
        {
            userName.text = UserAccount.Instance.UName;
            userID.text = UserAccount.Instance.UID;
        }
        else
        {
            var baseHeroData = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
            userName.text = baseHeroData.Name;
            userID.text = "未注册";
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();

        InitAllData();

        // Listeners are added after the first fill, and OnDisable must release the same delegates.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), InitAllData);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GIFT.ToString(), RefreshGift);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), InitAllData);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GIFT.ToString(), RefreshGift);
    }

    private void RefreshGift()
    {
        // The gift object shows only while ShouChongGiftIsBuy is false.
        this.shouchongGift.SetActive(!GameRunningData.Instance.ShouChongGiftIsBuy);
    }

    public void OpenGift()
    {
        GiftControler.Instance.ShowExpGift();
    }
}
