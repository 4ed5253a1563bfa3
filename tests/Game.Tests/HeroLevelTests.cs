/*
 * Checks hero level-up on the hero info panel's level tab. It follows the gold price, the power
 * and level labels, and the saved HerosUpgradesFlag value. The second test walks the refusals: a
 * player level no higher than the hero's, too little gold, and a hidden button at the cap.
 * OpenLevelTab is the shared path into the tab.
 */
using UnityEngine;
using Xunit;

public class HeroLevelTests
{
    private const string Info = "PanelHeroInfo/Root/panelHeroInfoUI/";
    private const string Upgrade = Info + "RightRoot/UpgradeLevel/";

    /// <summary>
    /// Goes from the lobby to the hero grid, the hero and then the level tab. The engine is stepped
    /// between clicks so each window is up before the next click looks for it.
    /// </summary>
    private static void OpenLevelTab(int heroId)
    {
        Engine.Step(1f);
        Host.Click("HeroButton");
        Engine.Step(0.5f);
        Host.Click("PanelHero/Root/heroUIGrid/" + heroId);
        Engine.Step(0.5f);
        Host.Click("PanelHeroInfo/Root/Tabs/upgradeLevel");
        Engine.Step(0.1f);
    }

    [Fact]
    public void LevelUpPaysGoldRaisesTheLevelAndRefreshesThePower()
    {
        TestGame.Lobby(5, g =>
        {
            g.GoldSize = 5000;
            GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 10);
        });
        OpenLevelTab(1);
        int gold = GameRunningData.Instance.GoldSize;
        Assert.Equal("200", TestGame.Label(Upgrade + "upLevel_price/goldRoot/Label"));
        // The next-level power reads 129 before the upgrade, and afterwards the hero's power label
        // shows that same 129.
        Assert.Equal("129", TestGame.Label(Upgrade + "upLevel_nextOverallText"));

        Host.Click(Upgrade + "upLevel_UpButton");
        Engine.Step(0.1f);

        // The 200-gold price is paid and the level goes from 1 to 2 of 60. The next price doubles
        // to 400, and the top bar shows the new gold.
        Assert.Equal(gold - 200, GameRunningData.Instance.GoldSize);
        Assert.Equal("2", TestGame.Label(Info + "heroLevel"));
        Assert.Equal("129", TestGame.Label(Info + "fighting"));
        Assert.Equal("2/60", TestGame.Label(Upgrade + "upLevel_currLevel"));
        Assert.Equal("400", TestGame.Label(Upgrade + "upLevel_price/goldRoot/Label"));
        Assert.Equal((gold - 200).ToString(), TestGame.Label("TopBar/m_Price/goldLabel"));
        // Clearing Instance before Load makes the asserts read what was saved rather than the
        // in-memory game.
        GameRunningData.Instance = null;
        GameRunningData.Load();
        // The saved flag 101 shows as level 2; in the other test, 159 shows as 60.
        Assert.Equal(101, GameRunningData.Instance.HerosUpgradesFlag[1]);
        Assert.Equal(gold - 200, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void LevelUpStopsAtThePlayerLevelAndWithoutGoldAndHidesAtTheTop()
    {
        TestGame.Lobby(5, g =>
        {
            g.GoldSize = 5000;
            g.HerosUpgradesFlag[1] = 101;
            g.CharactersBuyFlag.Add(2);
            g.HerosUpgradesFlag[2] = 159;
            GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 2);
        });
        OpenLevelTab(1);
        int gold = GameRunningData.Instance.GoldSize;

        Host.Click(Upgrade + "upLevel_UpButton");
        Engine.Step(0.1f);
        // Hero 1 is already at level 2 and so is the player, so the click only opens the
        // player-level-limit dialog.
        Assert.Equal(GlobalText.SimpleText_PlayLevelLimit, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
        Assert.Equal(101, GameRunningData.Instance.HerosUpgradesFlag[1]);

        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 60);
        GameRunningData.Instance.GoldSize = 100;
        Host.Click("PanelHeroInfo/Root/Tabs/info");
        // Leaving the tab and returning rebuilds it with the new player level and gold.
        Host.Click("PanelHeroInfo/Root/Tabs/upgradeLevel");
        Engine.Step(0.1f);
        Assert.Equal(GlobalText.Not_Enough_Golds, TestGame.Label(Upgrade + "upLevel_UpButton2/Tips"));
        Assert.Equal(GlobalText.GouMaiShengji, TestGame.Label(Upgrade + "upLevel_UpButton/Text"));
        Host.Click(Upgrade + "upLevel_UpButton");
        Engine.Step(0.1f);
        // With 100 gold the button turns into a purchase prompt and the tips warn about gold, but
        // the click changes neither gold nor level.
        Assert.Equal(100, GameRunningData.Instance.GoldSize);
        Assert.Equal(101, GameRunningData.Instance.HerosUpgradesFlag[1]);

        Host.Click("PanelHeroInfo/Root/rightButton");
        Engine.Step(0.1f);
        Host.Click("PanelHeroInfo/Root/Tabs/upgradeLevel");
        Engine.Step(0.1f);
        Assert.Equal("60", TestGame.Label(Info + "heroLevel"));
        Assert.Equal("60/60", TestGame.Label(Upgrade + "upLevel_nextLevel"));
        // rightButton moves to hero 2, seeded at 159 (level 60 of 60), whose upgrade button is
        // hidden. Transform.Find is used because it also returns inactive children.
        Assert.False(HudManager.Instance.GetHud(HudType.PanelHeroInfo).transform.Find("Root/panelHeroInfoUI/RightRoot/UpgradeLevel/upLevel_UpButton").gameObject.activeSelf);
    }
}
