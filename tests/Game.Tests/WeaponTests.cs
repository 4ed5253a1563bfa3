/*
 * Tests the weapon collection and each weapon page: list order and filters, level-up, star-up and
 * inheritance. OpenWeapons seeds a save, opens the lobby and then the weapon window. Each test
 * then clicks through and checks both the live GameRunningData and Saved, a read of the stored
 * save, so persistence is tested as well as state. In the asserts, the level shown for an upgrade
 * flag is its last two digits plus one: 1305 shows 6, 1306 shows 7/60, and 1359 shows 60/60.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// Reads the stored save under the GameRunningData key, so asserts on it check what was
    /// written, not the live Instance.
    /// </summary>
    private static GameRunningData Saved => GameRunningData.Load<GameRunningData>(Pref_Key.GameRunningData.ToString());

    /// <summary>The lobby with the given progress, its greeting dialogs closed, then the main panel's weapon button.</summary>
    private static GameRunningData OpenWeapons(int currLevel, int playerLevel, Action<GameRunningData> progress)
    {
        // Cleared so that the weapon controller from an earlier test is not reused with this save.
        WeaponControler.Instance = null;
        TestGame.Lobby(currLevel, g =>
        {
            // The player level is a separate PlayerPrefs key; writing it inside the save callback
            // puts it in place before the game starts.
            GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), playerLevel);
            progress(g);
        });
        while (HudManager.Instance.GetOpenHud(HudType.PanelSimpleDialog) != null) Engine.Frame();
        HudManager.Instance.CloseHud(HudType.PanelDialog);
        Host.Click("WeaponButton");
        Engine.Step(2f);
        HudManager.Instance.CloseHud(HudType.GiftWeapon);
        return GameRunningData.Instance;
    }

    private static Fragment Fragments(int weaponId, int count) =>
        new Fragment(Fragment_Type.Weapon, weaponId) { WeaponFragmentNum = count };

    private static List<string> Grid(string hud)
    {
        List<string> names = new List<string>();
        // Yields child names in grid order; the split entries mark the boundaries between groups.
        foreach (Transform t in Engine.Find(hud + "/Root/ScrollView/weaponUIGrid").transform) names.Add(t.name);
        return names;
    }

    /// <summary>Whether a part of the weapon page is shown (found by its full path, shown or not).</summary>
    private static bool Shown(string part) =>
        Engine.Find("UI Root/HudManager/ShowHudRoot/PanelWeaponInfo/Root/panelWeaponInfoUI/" + part).activeInHierarchy;

    [Fact]
    public void CollectionShowsOwnedWeaponsFirstFiltersByTypeAndOpensTheirPages()
    {
        OpenWeapons(5, 10, g =>
        {
            g.WeaponsBuyFlag.Add(13);
            g.WeaponsUpgradesFlag[13] = 1305;
            g.WeaponFragments[14] = Fragments(14, 5);
        });

        const string split = "WeaponIconScrollViewSplit";
        // Owned weapons 1, 12 and 13 come first, then weapon 14, which has fragments, then the
        // rest.
        Assert.Equal(new[] { split, "1", "12", "13", split, "14", "11", "15", "16", "38", "59" }, Grid("PanelWeapon"));
        Assert.Equal("6", TestGame.Label("weaponUIGrid/13/weaponLevel"));
        // Fragment counts read as held/needed: 5 held of the 20 needed.
        Assert.Equal("5/20", TestGame.Label("weaponUIGrid/14/fragmentRoot/fragmentCount"));

        Host.Click("PanelWeapon/Root/Types/2");
        Engine.Step(1f);
        // Type tab 2 leaves only weapon 14, and clicking that unowned weapon opens the get-weapon
        // window with its fragment count.
        Assert.Equal(new[] { split, "14" }, Grid("PanelWeapon"));
        Host.Click("weaponUIGrid/14");
        Assert.Equal("5/20", TestGame.Label("PanelGetWeapon/Root/fragmentCount"));
        HudManager.Instance.CloseHud(HudType.PanelGetWeapon);

        Host.Click("PanelWeapon/Root/Types/All");
        Engine.Step(1f);
        Host.Click("weaponUIGrid/1");
        Assert.Equal("军刀", TestGame.Label("panelWeaponInfoUI/weaponName"));
        // Weapon 1's page has no Inherit tab, while weapon 12's page, reached with the right
        // arrow, does.
        Assert.False(Shown("Tabs/Inherit"));
        Host.Click("panelWeaponInfoUI/Tabs/Skin");
        Assert.True(Shown("RightRoot/Skin/buy"));
        Assert.Equal("[b]" + GlobalText.Weapon + GlobalText.Skin, TestGame.Label("TopBar/Title/m_Day"));

        Host.Click("panelWeaponInfoUI/Right");
        Assert.Equal("M4卡宾枪", TestGame.Label("panelWeaponInfoUI/weaponName"));
        Assert.True(Shown("Tabs/Inherit"));
        Assert.True(Shown("RightRoot/UpgradeLevel"));

        Host.Click("TopBar/back");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelWeaponInfo));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelWeapon));
    }

    [Fact]
    public void LevelUpPaysGoldAndRaisesTheLevelAndPower()
    {
        GameRunningData g = OpenWeapons(5, 10, s =>
        {
            s.WeaponsBuyFlag.Add(13);
            s.WeaponsUpgradesFlag[13] = 1305;
        });
        int gold = g.GoldSize;

        Host.Click("weaponUIGrid/13");
        // Raising 13 from 1305 to 1306 costs 900 gold; the next weapon, 12, goes from no entry to
        // 1201 for 150 more, 1050 in all.
        Assert.Equal("900", TestGame.Label("upLevel_price/Gold/Label"));
        Host.Click("upLevel_UpButton");
        Assert.Equal(gold - 900, g.GoldSize);
        Assert.Equal(1306, g.WeaponsUpgradesFlag[13]);
        Assert.Equal(1, g.AchievementWeaponUpgrades);
        Assert.Equal("7/60", TestGame.Label("upLevel_currLevel"));
        Assert.Equal("78", TestGame.Label("panelWeaponInfoUI/fightingText"));
        Assert.Equal("7", TestGame.Label("weaponUIGrid/13/weaponLevel"));
        Assert.Equal((gold - 900).ToString(), TestGame.Label("TopBar/m_Price/goldLabel"));

        Host.Click("panelWeaponInfoUI/Left");
        Assert.Equal("M4卡宾枪", TestGame.Label("panelWeaponInfoUI/weaponName"));
        Host.Click("upLevel_UpButton");
        Assert.Equal(gold - 1050, g.GoldSize);
        Assert.Equal(1201, g.WeaponsUpgradesFlag[12]);
        Assert.Equal(1306, Saved.WeaponsUpgradesFlag[13]);
        Assert.Equal(1201, Saved.WeaponsUpgradesFlag[12]);
        Assert.Equal(gold - 1050, Saved.GoldSize);
    }

    [Fact]
    public void LevelUpStopsAtThePlayerLevelAtTheTopAndWhenGoldIsShort()
    {
        GameRunningData g = OpenWeapons(5, 6, s =>
        {
            s.WeaponsBuyFlag.Add(13);
            s.WeaponsUpgradesFlag[13] = 1305;
        });
        int gold = g.GoldSize;
        Host.Click("weaponUIGrid/13");

        // With player level 6 and weapon 13 already showing level 6, the level-up is refused with
        // the player-level tip and nothing is spent.
        Host.Click("upLevel_UpButton");
        Assert.Equal(GlobalText.SimpleText_PlayLevelLimit, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
        Assert.Equal(1305, g.WeaponsUpgradesFlag[13]);
        Assert.Equal(gold, g.GoldSize);

        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 10);
        g.GoldSize = 100;
        // The refresh broadcast makes the page pick up the 100 gold, so it shows the
        // not-enough-gold tip before the button is tried.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        Assert.Equal(GlobalText.Not_Enough_Golds, TestGame.Label("RightRoot/UpgradeLevel/buyTips"));
        Assert.Equal(GlobalText.GouMaiShengji, TestGame.Label("upLevel_UpButton/Text"));
        Host.Click("upLevel_UpButton");
        Assert.Equal(1305, g.WeaponsUpgradesFlag[13]);
        Assert.Equal(100, g.GoldSize);

        // Setting 1359 alone does not redraw the page; switching tabs away and back makes it show
        // the top level, 60/60, without the up button.
        g.WeaponsUpgradesFlag[13] = 1359;
        Host.Click("panelWeaponInfoUI/Tabs/UpgradeStar");
        Host.Click("panelWeaponInfoUI/Tabs/UpgradeLevel");
        Assert.False(Shown("RightRoot/UpgradeLevel/upLevel_UpButton"));
        Assert.Equal("60/60", TestGame.Label("upLevel_nextLevel"));
    }

    [Fact]
    public void StarUpSpendsFragmentsAndSendsThePlayerForMoreWhenShort()
    {
        GameRunningData g = OpenWeapons(5, 10, s =>
        {
            s.WeaponsBuyFlag.Add(13);
            s.WeaponFragments[13] = Fragments(13, 15);
        });
        Host.Click("weaponUIGrid/13");
        Host.Click("panelWeaponInfoUI/Tabs/UpgradeStar");
        // Star-up needs 10 fragments at this star and 20 at the next, so the 15 held leave 5 after
        // the first star.
        Assert.Equal("15/10", TestGame.Label("upStar_fragmentCount"));

        Host.Click("upStar_UpButton");
        Assert.Equal(1301, g.WeaponsStarsFlag[13]);
        Assert.Equal(5, g.WeaponFragments[13].WeaponFragmentNum);
        Assert.Equal("5/20", TestGame.Label("upStar_fragmentCount"));
        Assert.True(Shown("stars/2"));
        Assert.Equal("加特林", TestGame.Label("WeaponStarSuccess/uiname"));
        Assert.Equal(1301, Saved.WeaponsStarsFlag[13]);

        Host.Click("WeaponStarSuccess/root/Close");
        // With 5 of 20 fragments, the button opens the get-weapon window for this weapon instead
        // of adding a star.
        Host.Click("upStar_UpButton");
        Assert.Equal("加特林", TestGame.Label("PanelGetWeapon/Root/weaponName"));
        Assert.Equal(1301, g.WeaponsStarsFlag[13]);
        Assert.Equal(5, g.WeaponFragments[13].WeaponFragmentNum);
        HudManager.Instance.CloseHud(HudType.PanelGetWeapon);

        // At 1304 the star-up button is hidden; this is checked after the same tab switch that
        // redraws the page.
        g.WeaponsStarsFlag[13] = 1304;
        Host.Click("panelWeaponInfoUI/Tabs/UpgradeLevel");
        Host.Click("panelWeaponInfoUI/Tabs/UpgradeStar");
        Assert.False(Shown("RightRoot/UpgradeStar/upStar_UpButton"));
    }

    [Fact]
    public void InheritanceConsumesAStrongerWeaponForGoldAfterTheStarWarning()
    {
        GameRunningData g = OpenWeapons(5, 10, s =>
        {
            s.WeaponsBuyFlag.Add(13);
            s.WeaponsUpgradesFlag[13] = 1305;
            s.WeaponsStarsFlag[13] = 1302;
        });
        int gold = g.GoldSize;
        Host.Click("weaponUIGrid/12");
        Host.Click("panelWeaponInfoUI/Tabs/Inherit");
        Host.Click("inheritWeaponTrans/Empty");
        // Weapon 13 is the only candidate listed to pass its level on to weapon 12.
        Assert.Equal(new[] { "WeaponIconScrollView" }, Grid("PanelWeaponInherit"));

        Host.Click("PanelWeaponInherit/Root/ScrollView/weaponUIGrid/WeaponIconScrollView");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelWeaponInherit));
        // Inheriting costs 150 gold, and 13's level 6 (1305) arrives on 12 as 5/60, stored as
        // 1204.
        Assert.Equal("150", TestGame.Label("inherit_price/Gold/Label"));
        Assert.Equal("5/60", TestGame.Label("inherit_nextLevel"));

        // The first press only shows the warning naming the weapon to be consumed; gold is spent
        // after Ok.
        Host.Click("inherit_UpButton/Button");
        Assert.Equal(string.Format(GlobalText.InheritWarn_weaponTip, "加特林"), TestGame.Label("ShowInherit/root/Text2"));
        Assert.Equal(gold, g.GoldSize);

        Host.Click("ShowInherit/root/Ok");
        Assert.Equal(gold - 150, g.GoldSize);
        Assert.Equal(1204, g.WeaponsUpgradesFlag[12]);
        // The source weapon's upgrade entry is removed, and its grid cell drops back to level 1.
        Assert.False(g.WeaponsUpgradesFlag.ContainsKey(13));
        Assert.Equal("5/60", TestGame.Label("inherit_currLevel"));
        Assert.Equal("1", TestGame.Label("weaponUIGrid/13/weaponLevel"));
        Assert.Equal(1204, Saved.WeaponsUpgradesFlag[12]);
        Assert.False(Saved.WeaponsUpgradesFlag.ContainsKey(13));
    }

    [Fact]
    public void InheritanceIsRefusedWithoutGoldAndOfferedNoButtonForTooWeakAWeapon()
    {
        GameRunningData g = OpenWeapons(5, 10, s =>
        {
            s.WeaponsBuyFlag.Add(13);
            s.WeaponsUpgradesFlag[13] = 1301;
            s.WeaponsBuyFlag.Add(14);
            s.WeaponsUpgradesFlag[14] = 1405;
        });
        Host.Click("weaponUIGrid/12");
        Host.Click("panelWeaponInfoUI/Tabs/Inherit");
        Host.Click("inheritWeaponTrans/Empty");
        Host.Click("PanelWeaponInherit/Root/ScrollView/weaponUIGrid/WeaponIconScrollView");
        // Weapon 13 at 1301 is too weak to inherit from, so the Cant root replaces the Can button.
        Assert.True(Shown("RightRoot/Inherit/ButtonRoot/Cant"));
        Assert.False(Shown("RightRoot/Inherit/ButtonRoot/Can"));

        g.GoldSize = 100;
        // WeaponRoot reopens the candidate list; weapon 14's icon is then found by mWeaponId and
        // its OnClick is called directly.
        Host.Click("inheritWeaponTrans/WeaponRoot");
        Engine.Frame();
        foreach (WeaponIconScript icon in Engine.Find("PanelWeaponInherit/Root/ScrollView/weaponUIGrid").GetComponentsInChildren<WeaponIconScript>())
            if (icon.mWeaponId == 14) icon.OnClick();
        Assert.Equal(GlobalText.Not_Enough_Golds, TestGame.Label("inherit_UpButton/Tips"));
        Assert.Equal(GlobalText.GouMaiJiCheng, TestGame.Label("inherit_UpButton/Button/Text"));
        // With only 100 gold the press changes nothing: 14 keeps 1405 and 12 gains no entry.
        Host.Click("inherit_UpButton/Button");
        Assert.Equal(100, g.GoldSize);
        Assert.Equal(1405, g.WeaponsUpgradesFlag[14]);
        Assert.False(g.WeaponsUpgradesFlag.ContainsKey(12));
    }
}
