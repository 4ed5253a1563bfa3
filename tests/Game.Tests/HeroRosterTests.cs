/*
 * Checks the hero and partner grids in the lobby and the equip buttons on them and on the info
 * page. Each test changes the choice through the UI, then clears and reloads GameRunningData to
 * confirm the choice was saved. InfoChild uses Transform.Find, which also returns inactive
 * objects, so hidden buttons can be asserted.
 */
using UnityEngine;
using Xunit;

public class HeroRosterTests
{
    private const string Grid = "PanelHero/Root/heroUIGrid/";
    private const string Info = "PanelHeroInfo/Root/panelHeroInfoUI/";

    private static GameObject InfoChild(string name) =>
        HudManager.Instance.GetHud(HudType.PanelHeroInfo).transform.Find("Root/panelHeroInfoUI/" + name).gameObject;

    [Fact]
    public void RosterShowsOwnedAndUnownedHeroesAndEquipsAMainHero()
    {
        TestGame.Lobby(5, g =>
        {
            g.CharactersBuyFlag.Add(2);
            // Hero 2 is owned, while hero 4 is not but holds 28 of the 30 fragments shown on its
            // slider.
            g.HeroFragments[4] = new Fragment(Fragment_Type.Hero, 4) { HeroFragmentNum = 28 };
        });
        Engine.Step(1f);
        Host.Click("HeroButton");
        Engine.Step(0.5f);

        Assert.Equal("罗莎", TestGame.Label(Grid + "2/heroName"));
        Assert.Equal("1", TestGame.Label(Grid + "2/heroLevel"));
        Assert.Equal("112", TestGame.Label(Grid + "2/heroFighting"));
        Assert.Equal("28/30", TestGame.Label(Grid + "4/uislider/fragmentCount"));
        Assert.True(Engine.Find(Grid + "4/lockIcon").activeSelf);
        // Grid children are named by hero id. YCZ marks the equipped hero, and CZ marks an owned
        // hero that can be equipped.
        Assert.True(Engine.Find(Grid + "1/mButton/YCZ").activeSelf);

        Host.Click(Grid + "2/mButton");
        Engine.Step(0.1f);
        GameRunningData g2 = GameRunningData.Instance;
        Assert.Equal(2, g2.BattleHero.HeroId);
        // Equipping from the grid also sets the battle hero's first weapon, here weapon 2 for hero
        // 2.
        Assert.Equal(2, g2.BattleHero.Weapons[0].WeaponId);
        Assert.True(Engine.Find(Grid + "2/mButton/YCZ").activeSelf);
        Assert.True(Engine.Find(Grid + "1/mButton/CZ").activeSelf);

        Host.Click(Grid + "1");
        Engine.Step(0.5f);
        Assert.Equal("杰克", TestGame.Label(Info + "heroName"));
        Assert.True(Engine.Find(Info + "btn_Equip").activeSelf);
        Host.Click(Info + "btn_Equip");
        Engine.Step(0.1f);
        // After equipping from the info page, the equip button hides and the equipped icon shows.
        Assert.False(InfoChild("btn_Equip").activeSelf);
        Assert.True(Engine.Find(Info + "icon_Equiped").activeSelf);

        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Equal(1, GameRunningData.Instance.BattleHero.HeroId);
        Assert.Equal(1, GameRunningData.Instance.BattleHero.Weapons[0].WeaponId);
    }

    [Fact]
    public void PartnerIsUnequippedAndEquippedFromTheRosterAndItsInfoPage()
    {
        TestGame.Lobby(5);
        Engine.Step(1f);
        Host.Click("PartnerButton");
        Engine.Step(0.5f);

        Assert.True(Engine.Find(Grid + "81/mButton/QXCZ").activeSelf);
        Assert.Equal("0/30", TestGame.Label(Grid + "82/uislider/fragmentCount"));

        // Partner 81 starts equipped and shows QXCZ; clicking its grid button unequips it, and the
        // icon turns to CZ.
        Host.Click(Grid + "81/mButton");
        Engine.Step(0.1f);
        Assert.False(PartnerControler.Instance.GetPartnerEquip(81));
        Assert.True(Engine.Find(Grid + "81/mButton/CZ").activeSelf);

        Host.Click(Grid + "81");
        Engine.Step(0.5f);
        Host.Click(Info + "btn_Equip");
        Engine.Step(0.1f);
        Assert.True(Engine.Find(Info + "btn_Remove").activeSelf);
        GameRunningData.Instance = null;
        GameRunningData.Load();
        // In the saved partners, EquipIndex -1 means unequipped. Equipping from the info page
        // writes another value, and Remove writes -1 back.
        Assert.NotEqual(-1, GameRunningData.Instance.BattleAllPartners.Find(p => p.HeroId == 81).EquipIndex);

        Host.Click(Info + "btn_Remove");
        Engine.Step(0.1f);
        Assert.True(InfoChild("btn_Equip").activeSelf);
        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Equal(-1, GameRunningData.Instance.BattleAllPartners.Find(p => p.HeroId == 81).EquipIndex);
    }
}
