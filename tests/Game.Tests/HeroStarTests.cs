/*
 * Checks star-up on the hero info panel: fragments are spent, a success dialog shows the new
 * power, and the hero grid and the save follow. When fragments run short, the button opens
 * PanelGetHero instead. Hero 1, seeded with star flag 104, shows no star-up button.
 */
using UnityEngine;
using Xunit;

public class HeroStarTests
{
    private const string Star = "PanelHeroInfo/Root/panelHeroInfoUI/RightRoot/UpgradeStar/";

    [Fact]
    public void StarUpSpendsFragmentsShowsTheSuccessDialogAndAskForMoreWhenShort()
    {
        TestGame.Lobby(5, g =>
        {
            g.CharactersBuyFlag.Add(2);
            g.HeroFragments[2] = new Fragment(Fragment_Type.Hero, 2) { HeroFragmentNum = 15 };
            g.HerosStarsFlag[1] = 104;
        });
        Engine.Step(1f);
        Host.Click("HeroButton");
        Engine.Step(0.5f);
        Host.Click("PanelHero/Root/heroUIGrid/2");
        Engine.Step(0.5f);
        Host.Click("PanelHeroInfo/Root/Tabs/upgradeStar");
        Engine.Step(0.1f);
        // Hero 2 holds 15 fragments against a cost of 10.
        Assert.Equal("15/10", TestGame.Label(Star + "Fragment/upStar_fragmentCount"));

        Host.Click(Star + "upStar_UpButton");
        Engine.Step(0.1f);

        Assert.Equal("罗莎", TestGame.Label("PanelDialog/Root/OtherTransform/CharacterStarSuccess/root/uiname"));
        Assert.Equal("162", TestGame.Label("PanelDialog/Root/OtherTransform/CharacterStarSuccess/root/fighting"));
        Assert.NotNull(Engine.Find("CharacterStarSuccess/root/stars/2"));
        // 15 - 10 leaves 5 and the next step costs 20, giving 5/20. The saved flag becomes 201,
        // and the grid's power matches the dialog's 162.
        Assert.Equal("5/20", TestGame.Label(Star + "Fragment/upStar_fragmentCount"));
        Assert.Equal("162", HudManager.Instance.GetHud(HudType.PanelHero).transform.Find("Root/heroUIGrid/2/heroFighting").GetComponent<UILabel>().text);
        GameRunningData.Instance = null;
        GameRunningData.Load();
        Assert.Equal(201, GameRunningData.Instance.HerosStarsFlag[2]);
        Assert.Equal(5, GameRunningData.Instance.HeroFragments[2].HeroFragmentNum);

        Host.Click("CharacterStarSuccess/root/Close");
        Host.Click(Star + "upStar_UpButton");
        Engine.Step(0.1f);
        Assert.Equal(201, GameRunningData.Instance.HerosStarsFlag[2]);
        // Now short of fragments, the click leaves the stars at 201 and opens PanelGetHero with
        // the fragment count.
        Assert.Equal("5/30", TestGame.Label("PanelGetHero/Root/fragmentCount"));

        HudManager.Instance.CloseHud(HudType.PanelGetHero);
        Host.Click("PanelHeroInfo/Root/leftButton");
        Host.Click("PanelHeroInfo/Root/Tabs/upgradeStar");
        Engine.Step(0.1f);
        Assert.Equal("杰克", TestGame.Label("PanelHeroInfo/Root/panelHeroInfoUI/heroName"));
        // leftButton moves to hero 1, whose star-up button is hidden; Transform.Find reaches it
        // while it is inactive.
        Assert.False(HudManager.Instance.GetHud(HudType.PanelHeroInfo).transform.Find("Root/panelHeroInfoUI/RightRoot/UpgradeStar/upStar_UpButton").gameObject.activeSelf);
    }
}
