// The battle's objectives and their HUD, and the tutorial's end, driven as the example does: a saved game,
// the Battle scene, input through the axes the game reads, clicks on its buttons, frames stepped.
using System;
using UnityEngine;
using Xunit;

/// <summary>What the battle-end tests share: whether an object shows, and the window of an open HUD.</summary>
public static class Fight
{
    /// <summary>
    /// A missing object and one that exists but is inactive, including one under an inactive
    /// parent, both count as not shown.
    /// </summary>
    public static bool Shown(string path)
    {
        GameObject go = Engine.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Null means either that no HUD of this type is open or that its window is not a T, so a wrong
    /// type argument looks the same as a closed HUD.
    /// </summary>
    public static T Hud<T>(HudType type) where T : class
    {
        HudBase hud = HudManager.Instance.GetOpenHud(type);
        return hud == null ? null : hud.BaseWin as T;
    }
}

public class BattleEndTests
{
    /// <summary>
    /// The quest panel's path prefix; each label path below is appended to it.
    /// </summary>
    private const string Info = "BattleUI/questInfo/";

    [Fact]
    public void KillWavesOpenTheStreetPartByPartAndTheLastKillEndsTheBattleInItsResult()
    {
        Hero hero = TestGame.Battle(1, 5);
        QuestObjective_Kill kill = Assert.IsType<QuestObjective_Kill>(BattleScene.Instance.quest.objectives);
        Assert.Equal(13.6f, hero.moveRange.xMax, 2);
        Assert.Equal("0%", TestGame.Label(Info + "_uislider/progressText"));

        Input.SetAxis("Horizontal", 1);
        Engine.Step(2.5f);
        Input.SetAxis("Horizontal", 0);
        // Fire stays held until the objectives reach their second stage, then is released so the
        // remaining kills come from the walk and auto play below.
        Input.SetAxis("Fire", -2);
        TestGame.StepUntil(() => BattleScene.Instance.quest.objectives_stage.curStageIndex == 1, 30f);
        Input.SetAxis("Fire", 0);
        TestGame.StepUntil(() => Fight.Shown("BattleGo/goObj"), 8f);
        Assert.Equal(0, BattleScene.Instance.currHeroStage);
        Assert.Equal(3f, kill.counter);
        // Three kills show as "30%", but the slider text may trail the counter, so the test waits
        // for the text rather than asserting it at once.
        TestGame.StepUntil(() => TestGame.Label(Info + "_uislider/progressText") == "30%", 5f);

        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => BattleScene.Instance.currHeroStage == 1, 10f);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(23.6f, hero.moveRange.xMax, 2);
        Assert.Equal(new Vector2(10, 20), CameraManager.Instance.CameraFollower.rangeX);

        // No input is given after this click, yet the quest must still finish and the hero must
        // reach stage 2.
        Host.Click("AutoButton");
        TestGame.StepUntil(() => BattleScene.Instance.quest.isFinished, 60f);
        Assert.Equal(2, BattleScene.Instance.currHeroStage);
        TestGame.StepUntil(() => TestGame.Label(Info + "_uislider/progressText") == "100%", 5f);
        TestGame.StepUntil(() => Fight.Hud<BattleStatsPanelController>(HudType.PanelBattleStats) != null, 5f);
        Assert.True(Fight.Shown("PanelBattleStats/Root/_battleStatsPanelWin"));
    }

    [Fact]
    public void OnlyTheBossCountsAndItsDeathEndsTheBattleAndClearsTheStreet()
    {
        TestGame.Battle(7, 8);
        Assert.Equal("击败屠夫", TestGame.Label(Info + "labelTrans/other"));
        // The boss level's panel shows no percentage at all, unlike the kill level above.
        Assert.DoesNotContain("0%", Host.Show(Info));
        Host.Click("AutoButton");
        TestGame.StepUntil(() => BattleScene.Instance.quest.objectives_stage.curStageIndex == 2, 60f);
        // At the third stage the counter is still 0, so the enemies killed along the way did not
        // count.
        Assert.Equal(0f, BattleScene.Instance.quest.objectives.counter);

        TestGame.StepUntil(() => BattleScene.Instance.quest.isFinished, 60f);
        Assert.Equal(1f, BattleScene.Instance.quest.objectives.counter);
        // One more frame passes before the enemies are checked, so that the end of the battle has
        // taken effect on each of them.
        Engine.Frame();
        Assert.All(BattleScene.Instance.GetEnemies(), e => Assert.True(e.Dying || !e.IsZombie()));
        TestGame.StepUntil(() => Fight.Shown("PanelBattleStats/Root/_battleStatsPanelWin"), 15f);
    }

    [Fact]
    public void ASurviveLevelCountsItsWavesAndShieldsAndEndsWithTheLastWave()
    {
        TestGame.Battle(5, 8);
        // The survive labels are read only after a second of play.
        Engine.Step(1f);
        Assert.Equal("第0/3波", TestGame.Label(Info + "labelTrans/survive/Count"));
        Assert.Equal("防护罩：5/5", TestGame.Label(Info + "labelTrans/survive/Text"));
        Host.Click("AutoButton");
        TestGame.StepUntil(() => TestGame.Label(Info + "labelTrans/survive/Count") == "第1/3波", 30f);
        TestGame.StepUntil(() => BattleScene.Instance.quest.isFinished, 60f);
        // The counter ends at 3, the same as the wave total the label showed at the start ("0/3").
        Assert.Equal(3f, BattleScene.Instance.quest.objectives.counter);
        TestGame.StepUntil(() => Fight.Shown("PanelBattleStats/Root/TouchText"), 20f);
        Assert.True(Fight.Shown("PanelBattleStats/Root/_battleStatsPanelWin/scoreIcons/2"));
    }

    [Fact]
    public void TheGoldLevelTurnsDamageToTheMoneyTruckIntoScoreAndTheScoreIntoGold()
    {
        Hero hero = TestGame.Battle(1000101, 9);
        Assert.Equal("00:40", TestGame.Label(Info + "labelTrans/gold/Count"));
        Input.SetAxis("Horizontal", 1);
        Engine.Step(3f);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Fire", -2);
        QuestObjective_Gold gold = Assert.IsType<QuestObjective_Gold>(BattleScene.Instance.quest.objectives);
        TestGame.StepUntil(() => gold.scoreCount > 0, 10f);
        // The score label shows scoreCount truncated to an int, e.g. 57.8 reads "57".
        Assert.Equal(((int)gold.scoreCount).ToString(), TestGame.Label("BattleUI/scoreCount/Number"));

        TestGame.StepUntil(() => BattleScene.Instance.quest.isFinished, 60f);
        Input.SetAxis("Fire", 0);
        // bossLifeStage 1, 2 and 3 map to grades B, A and S; any other value throws
        // IndexOutOfRangeException.
        string grade = new[] { "B", "A", "S" }[gold.bossLifeStage - 1];
        TestGame.StepUntil(() => Fight.Shown("PanelBattleStats/Root/TouchText"), 20f);
        Assert.True(Fight.Shown("PanelBattleStats/Root/_battleStatsPanelGold/scoreIcons/" + grade));
        // The reward is read back from the saved record, keyed by this level's id, and must match
        // the coin label shown on the panel.
        int reward = GameRunningData.Load<System.Collections.Generic.Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString())[1000101];
        Assert.Equal(reward.ToString(), TestGame.Label("PanelBattleStats/Root/_battleStatsPanelGold/coinLabel"));
        Assert.True(reward >= gold.GoldByScore() + 200);
    }

    [Fact]
    public void Tutorial_ANewPlayersFirstBattleEndsInItsResultAndLeadsToTheLobby()
    {
        // A fresh save, so StartGame sends the new player straight to the Battle scene, where the
        // guide panel is already open.
        TestGame.Fresh();
        TestGame.StartGame();
        Assert.Equal("Battle", Engine.ActiveScene);
        GuideUIControler guide = Fight.Hud<GuideUIControler>(HudType.PanelGuide);
        Host.Click("Mask");
        Host.Click("Mask");
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => guide.currGuide.Id == 13, 5f);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Fire", 1);
        TestGame.StepUntil(() => BattleScene.Instance.quest.objectives.counter >= 2, 20f);
        Input.SetAxis("Fire", 0);
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => BattleScene.Instance.currHeroStage == 1, 6f);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Fire", 1);
        TestGame.StepUntil(() => guide.currGuide != null && guide.currGuide.Id == 21, 25f);
        Input.SetAxis("Fire", 0);
        // At most six clicks on the mask, 0.6 s apart (3.6 s of play), stopping as soon as the
        // battle stats HUD is open.
        for (int i = 0; i < 6 && HudManager.Instance.GetOpenHud(HudType.PanelBattleStats) == null; i++)
        {
            Host.Click("Mask");
            Engine.Step(0.6f);
        }

        TestGame.StepUntil(() => Fight.Shown("PanelBattleStats/Root/TouchText"), 10f);
        Assert.Equal("100", TestGame.Label("PanelBattleStats/Root/_battleStatsPanelWin/coinLabel"));
        // The save is loaded again before the checks, so the assertions read
        // GameRunningData.Instance after that load: the current level is still 0 and guide zones 1
        // and 2 are recorded as finished.
        GameRunningData.Load();
        Assert.Equal(0, GameRunningData.Instance.CurrLevel);
        Assert.Contains(1, GameRunningData.Instance.FinishedGuideZoneID);
        Assert.Contains(2, GameRunningData.Instance.FinishedGuideZoneID);
        Host.Click("Continue");
        // Continue leaves the result for the Level scene, and the current level stays 0 there as
        // well.
        TestGame.StepUntil(() => Engine.ActiveScene == "Level", 5f);
        Assert.Equal(0, GameRunningData.Instance.CurrLevel);
    }
}
