// The hero's death and the revive offer: paid in gems or bought, the bomber run raises the hero; refused,
// unpaid or with the objective failed, the battle is lost.
using UnityEngine;
using Xunit;

public class ReviveTests
{
    /// <summary>
    /// Kills the hero outright and waits up to 3 seconds for the named offer window's Ok button. It
    /// also checks that the game stays paused while the offer is open; the offer name chooses which
    /// revive window is expected.
    /// </summary>
    private static void Die(Hero hero, string offer)
    {
        hero.TakeDamage(1e9f);
        TestGame.StepUntil(() => Fight.Shown(offer + "/Root/Ok"), 3f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ADeathOffersARevivePaidInGemsAndTheBomberRunRaisesTheHero()
    {
        Hero hero = TestGame.Battle(6, 6, progress: g => g.GemSize = 50);
        Die(hero, "GiftFuHuo");
        // With 50 gems the gem offer is shown, and paying it takes 20 gems, leaving 30.
        Assert.Equal("花费20钻石立即复活", TestGame.Label("GiftFuHuo/Root/Text1"));

        Host.Click("GiftFuHuo/Root/Ok");
        Assert.Equal(30, GameRunningData.Instance.GemSize);
        // The bomber run is the ResurrectionFighter under the enemies root. It brings the hero
        // back at full life within 4 seconds and is gone 1.5 seconds later, with time running
        // again.
        Assert.True(Fight.Shown("Battle/enemiesRoot/ResurrectionFighter"));
        TestGame.StepUntil(() => !hero.Dying, 4f);
        Assert.True(hero.gameObject.activeSelf);
        Assert.Equal(hero.lifeMax, hero.life);
        Engine.Step(1.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Fight.Shown("Battle/enemiesRoot/ResurrectionFighter"));
        Assert.Equal(5, GameRunningData.Instance.WeaponFragments[12].WeaponFragmentNum);
    }

    [Fact]
    public void ARefusedReviveLosesTheBattleAndAfterItOnlyAgainIsOffered()
    {
        Hero hero = TestGame.Battle(6, 6);
        Die(hero, "GiftFuHuo");
        // Closing the offer loses the battle: the hero is hidden, the lose panel shows, and the
        // saved result is false with CurrLevel still 6.
        Host.Click("GiftFuHuo/Root/CloseButton");

        Assert.False(hero.gameObject.activeSelf);
        Assert.True(Fight.Shown("PanelBattleStats/Root/_battleStatsPanelLose"));
        Assert.False(Fight.Shown("PanelBattleStats/Root/_battleStatsPanelWin"));
        TestGame.StepUntil(() => Fight.Shown("PanelBattleStats/Root/TouchText"), 2f);
        GameRunningData.Load();
        Assert.False(GameRunningData.Instance.LastResult);
        Assert.Equal(6, GameRunningData.Instance.CurrLevel);

        // After a loss the upgrade window offers Again but not Next level.
        Host.Click("Continue");
        Assert.False(Fight.Shown("BattleOverUpgrade/Root/btn_NextLevel"));
        Assert.True(Fight.Shown("BattleOverUpgrade/Root/btn_Again"));
    }

    [Fact]
    public void WithoutGemsTheFirstReviveOfferRaisesTheHeroOnlyOncePaid()
    {
        Hero hero = TestGame.Battle(6, 6, progress: g => g.GemSize = 0);
        Die(hero, "GiftFuHuoFirst");

        // With no gems the first-time offer is shown. Its Ok, with the purchase not answered as
        // paid, opens a dialog and leaves the hero dying without ending the battle.
        Host.Click("GiftFuHuoFirst/Root/Ok");
        Engine.Frame();
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelDialog));
        Assert.True(hero.Dying);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));

        PGIAPManager.AnswerPaidForTests = true;
        // Once purchases answer as paid, the same Ok brings the hero back at full life and marks
        // the gift as bought.
        Host.Click("GiftFuHuoFirst/Root/Ok");
        TestGame.StepUntil(() => !hero.Dying, 4f);
        Assert.Equal(hero.lifeMax, hero.life);
        Assert.True(GameRunningData.Instance.FuHuoGiftIsBuy);
    }

    [Fact]
    public void InTheEndlessModeAnUnpaidReviveEndsTheRun()
    {
        Hero hero = TestGame.Battle(3000001, 12, progress: g => g.GemSize = 0);
        // The hero is killed only after five seconds of play, and the endless offer's Text4 label
        // must read the expected revive count.
        Engine.Step(5f);
        Die(hero, "GiftFuHuoEndless");
        Assert.Equal("复活次数3/3", TestGame.Label("GiftFuHuoEndless/Root/Text4"));

        // In endless mode, Ok with no gems and no payment ends the run: the hero stays dying, the
        // endless stats window opens and gems stay at 0.
        Host.Click("GiftFuHuoEndless/Root/Ok");
        Engine.Frame();
        Assert.True(hero.Dying);
        Assert.NotNull(Fight.Hud<GloryUIControler>(HudType.PanelBattleStatsEndless));
        Assert.Equal(0, GameRunningData.Instance.GemSize);
    }

    [Fact]
    public void WhenTheShieldsOfASurviveLevelFallTheHeroDiesWithoutAnOfferAndTheBattleIsLost()
    {
        Hero hero = TestGame.Battle(5, 6);
        QuestObjective_Survive survive = Assert.IsType<QuestObjective_Survive>(BattleScene.Instance.quest.objectives);
        // targetParamCount is set to 6 before play goes on. Within 10 seconds the objective fails,
        // the lose panel shows and no revive offer is opened.
        survive.targetParamCount = 6;

        TestGame.StepUntil(() => HudManager.Instance.GetOpenHud(HudType.PanelBattleStats) != null, 10f);
        Assert.True(survive.isFailed);
        Assert.True(Fight.Shown("PanelBattleStats/Root/_battleStatsPanelLose"));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.GiftFuHuo));
    }
}
