using UnityEngine;
using Xunit;

public class FragmentTests
{
    private const string Tip = "PanelSimpleDialog/Root/OtherTransform/Text/Label";

    [Fact]
    public void UnownedHeroShowsWaysCheckedAgainstTheirUnlockLevelAndIsBuiltFromEnoughFragments()
    {
        // Hero 4 starts two fragments short of the 30 it needs, so two more should build it.
        TestGame.Lobby(1, g => g.HeroFragments[4] = new Fragment(Fragment_Type.Hero, 4) { HeroFragmentNum = 28 });
        Engine.Step(1f);
        Host.Click("HeroButton");
        Engine.Step(0.5f);
        Host.Click("PanelHero/Root/heroUIGrid/4");
        Engine.Step(0.1f);

        Assert.Equal("28/30", TestGame.Label("PanelGetHero/Root/fragmentCount"));
        Assert.Equal(GlobalText.FragmentWay_TJL, TestGame.Label("PanelGetHero/Root/getWaysRoot/Lst_TuJing3/Label"));
        Host.Click("PanelGetHero/Root/getWaysRoot/Lst_TuJing3");
        Engine.Step(0.1f);
        int tjlLevel = DataManager.HudCsvDatas.GetObject(HudType.PanelTJL.ToString()).OpenLevel;
        // Each get-way is locked until a level opens. The TJL way takes that level from the
        // panel's OpenLevel, and the tip names that level's zone index.
        Assert.Equal(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(tjlLevel).ZoneId_Index), TestGame.Label(Tip));
        Host.Click("PanelGetHero/Root/getWaysRoot/Lst_TuJing6");
        Engine.Step(0.1f);
        // Way 6 is checked against level 2.
        Assert.Equal(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(2).ZoneId_Index), TestGame.Label(Tip));

        // 28 + 2 reaches 30, so hero 4 is built and becomes the battle hero at level 1.
        Util.GetItem(Item_Type.CharacterFragment, 401, 2, false);
        Engine.Step(0.1f);

        Assert.Equal(4, GameRunningData.Instance.BattleHero.HeroId);
        Assert.Equal("1", TestGame.Label("PanelHero/Root/heroUIGrid/4/heroLevel"));
        // Dropping the instance and reloading proves the build was saved and the 30 fragments were
        // spent down to 0.
        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Contains(4, GameRunningData.Instance.CharactersBuyFlag);
        Assert.Equal(0, GameRunningData.Instance.HeroFragments[4].HeroFragmentNum);
    }

    [Fact]
    public void UnownedWeaponShowsWaysCheckedAgainstTheirUnlockLevelAndIsBuiltFromEnoughFragments()
    {
        TestGame.Lobby(5, g => g.WeaponFragments[38] = new Fragment(Fragment_Type.Weapon, 38) { WeaponFragmentNum = 5 });
        Engine.Step(1f);
        ((PanelGetWeaponControler)HudManager.Instance.OpenHud(HudType.PanelGetWeapon).BaseWin).InitUI(DataManager.GetBaseWeaponData(38));
        Engine.Step(0.1f);

        Assert.Equal("冰霜步枪", TestGame.Label("PanelGetWeapon/Root/weaponName"));
        Assert.Equal("5/20", TestGame.Label("PanelGetWeapon/Root/fragmentCount"));
        Host.Click("PanelGetWeapon/Root/getWaysRoot/Lst_TuJing4");
        Engine.Step(0.1f);
        // These two ways answer with their own not-opened tips instead of the unlock-level tip.
        Assert.Equal(GlobalText.HardLevelNotOpened, TestGame.Label(Tip));
        Host.Click("PanelGetWeapon/Root/getWaysRoot/Lst_TuJing8");
        Engine.Step(0.1f);
        Assert.Equal(GlobalText.EndlessNotOpened, TestGame.Label(Tip));

        // 5 + 15 reaches 20. No step follows, so the weapon must be built inside GetItem.
        Util.GetItem(Item_Type.WeaponFragment, 3801, 15, false);

        Assert.Contains(GameRunningData.Instance.BattleHero.Weapons, w => w != null && w.WeaponId == 38);
        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Contains(38, GameRunningData.Instance.WeaponsBuyFlag);
        Assert.Equal(0, GameRunningData.Instance.WeaponFragments[38].WeaponFragmentNum);
    }
}
