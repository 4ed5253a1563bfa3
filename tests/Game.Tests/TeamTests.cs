using UnityEngine;
using Xunit;

/// <summary>
/// Walks the team window from a level-9 lobby whose save already owns heroes 2 and 82 and several
/// weapons. Through the pickers it changes the main hero, its second weapon, a partner and that
/// partner's weapon. Each change is checked on the window's labels, then again in the saved
/// BattleHero and BattleAllPartners after GameRunningData is reloaded.
/// </summary>
public class TeamTests
{
    private const string Team = "PanelTeam/Root/";

    [Fact]
    public void TeamSetupChoosesTheHeroAPartnerAndTheWeaponsTheyCarry()
    {
        TestGame.Lobby(9, g =>
        {
            g.CharactersBuyFlag.AddRange(new[] { 2, 82 });
            g.WeaponsBuyFlag.AddRange(new[] { 2, 11, 13, 32 });
            // Anna (82) starts in the partner list with EquipIndex -1, so she fills no slot and
            // Partner1 opens empty.
            g.BattleAllPartners.Add(new BattleHeroData { HeroId = 82, Weapons = new BattleWeapon[] { new BattleWeapon { WeaponId = 32 }, null, null }, EquipIndex = -1 });
        });
        Host.Click("TeamButton");
        Engine.Step(0.5f);
        Assert.Equal("军刀", TestGame.Label(Team + "heroWeapons/0/equipRoot/weaponName"));
        Assert.Equal("霰弹枪", TestGame.Label(Team + "Partner0/partnerRoot/Weapon/equipRoot/weaponName"));
        Assert.True(Engine.Find(Team + "Partner1/EmptyRoot").activeSelf);

        Host.Click(Team + "heroItem");
        Assert.Equal("选择主角", TestGame.Label("PanelChangeHero/Root/titleText"));
        Host.Click("heroUIGrid/2");
        Engine.Step(0.5f);
        Assert.Equal(2, GameRunningData.Instance.BattleHero.HeroId);
        Assert.Equal("双刃", TestGame.Label(Team + "heroWeapons/0/equipRoot/weaponName"));

        // The first weapon slot cannot be changed: clicking it shows a tip and opens no weapon
        // picker.
        Host.Click(Team + "heroWeapons/0");
        Assert.Equal(GlobalText.ChangeWeaponTip, TestGame.Label("PanelSimpleDialog/Root/OtherTransform/Text/Label"));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon));

        Host.Click(Team + "heroWeapons/1");
        // Picks the grid item named WeaponIconScrollView, which the asserts show is weapon 11.
        Host.Click("weaponUIGrid/WeaponIconScrollView");
        Engine.Step(0.5f);
        Assert.Equal(11, GameRunningData.Instance.BattleHero.Weapons[1].WeaponId);
        Assert.Equal("沙漠之鹰", TestGame.Label(Team + "heroWeapons/1/equipRoot/weaponName"));

        Host.Click(Team + "Partner1/EmptyRoot");
        Host.Click("heroUIGrid/82");
        Engine.Step(0.5f);
        Assert.Equal("Anna", Engine.Find(Team + "Partner1/partnerRoot/ItemRoot").transform.GetChild(0).name);
        Assert.Equal("冲锋枪", TestGame.Label(Team + "Partner1/partnerRoot/Weapon/equipRoot/weaponName"));

        Host.Click(Team + "Partner1/partnerRoot/Weapon");
        Engine.Step(0.5f);
        Transform grid = Engine.Find("PanelChangeWeapon/Root/ScrollView/weaponUIGrid").transform;
        // The partner's picker lists two weapons; choosing the first only closes the picker and
        // leaves the carried weapon unchanged.
        Assert.Equal(2, grid.childCount);
        Host.Click("weaponUIGrid/WeaponIconScrollView");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon));
        Assert.Equal("冲锋枪", TestGame.Label(Team + "Partner1/partnerRoot/Weapon/equipRoot/weaponName"));

        Host.Click(Team + "Partner1/partnerRoot/Weapon");
        Engine.Step(0.5f);
        // UICamera.Notify sends OnClick straight to the grid's second child, picking a weapon
        // other than the first.
        UICamera.Notify(grid.GetChild(1).gameObject, "OnClick", null);
        Engine.Step(0.5f);
        Assert.Equal("M4卡宾枪", TestGame.Label(Team + "Partner1/partnerRoot/Weapon/equipRoot/weaponName"));

        GameRunningData.Instance = null;
        GameRunningData.Load();
        GameRunningData g2 = GameRunningData.Instance;
        Assert.Equal(2, g2.BattleHero.HeroId);
        Assert.Equal(new[] { 2, 11 }, new[] { g2.BattleHero.Weapons[0].WeaponId, g2.BattleHero.Weapons[1].WeaponId });
        BattleHeroData anna = g2.BattleAllPartners.Find(p => p.HeroId == 82);
        // Anna's EquipIndex moved from -1 to 1, the slot she was placed in, and her first weapon
        // became 12.
        Assert.Equal(1, anna.EquipIndex);
        Assert.Equal(12, anna.Weapons[0].WeaponId);
    }
}
