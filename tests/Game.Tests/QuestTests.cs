/*
 * Checks the level briefing window opened from the map. One test checks its title, gold, score
 * target and power labels and then enters the battle. The other checks the refusal tips for a
 * level in a locked zone and for a hard level with no tries, with the lobby scene kept.
 */
using UnityEngine;
using Xunit;

public class QuestTests
{
    private const string Quest = "PanelQuest/Root/_questUI/";
    private const string Tip = "PanelSimpleDialog/Root/OtherTransform/Text/Label";

    private static void WaitForScene(string scene)
    {
        // Runs at most 900 frames, stopping early once the scene is active. It returns quietly on
        // timeout, so callers assert the scene afterwards.
        for (int i = 0; i < 900 && Engine.ActiveScene != scene; i++) Engine.Frame();
    }

    [Fact]
    public void BriefingShowsTargetRewardsAndPowerThenEntersTheBattle()
    {
        TestGame.Lobby(9);
        Host.Click("MapButton");
        Engine.Step(1f);
        Host.Click("leftButton");
        Engine.Step(1f);

        Host.Click("NormalUIGrid/1/7");
        LevelData level = DataManager.Levels.GetObject(7);
        Assert.Equal("1-7 市政厅", TestGame.Label(Quest + "m_Title"));
        Assert.Equal("240", TestGame.Label(Quest + "m_GoldText"));
        Assert.Equal(string.Format(GlobalText.QuestScoreTime, level.ScoreCombo), TestGame.Label(Quest + "scoreTarget3"));
        Assert.Equal(level.RecommendedFighting.ToString(), TestGame.Label(Quest + "m_Fighting"));
        // The current power is read from FightingControler.GetAllFighting and must appear in the
        // easy wording of the label.
        string power = FightingControler.GetAllFighting().ToString();
        Assert.Equal(string.Format(GlobalText.QuestFightingEasy, power), TestGame.Label(Quest + "m_curFighting"));

        Host.Click("PanelQuest/Root/BattleButton");
        WaitForScene("Battle");
        Assert.Equal("Battle", Engine.ActiveScene);
        Assert.Equal(7, GameRunningData.Instance.LevelId);
    }

    [Fact]
    public void BriefingRefusesALockedZoneAndAHardLevelWithoutTries()
    {
        TestGame.Lobby(42);
        Host.Click("MapButton");
        Engine.Step(1f);
        Assert.True(Engine.Find("PanelMap/Root/lockMask").activeSelf);
        // Level 43 lies in zone 7, under the map's lock mask, so trying to start it shows the
        // not-opened tip.
        Host.Click("NormalUIGrid/7/43");
        Host.Click("PanelQuest/Root/BattleButton");
        Assert.Equal(GlobalText.LevelNotOpened, TestGame.Label(Tip));

        // The saved count for this hard level is pushed below zero; the briefing shows 0 tries and
        // refuses the battle.
        GameRunningData.SaveHardLevelCount(2000101, -3);
        // The briefing is opened directly and filled through InitData, without going through the
        // map.
        QuestUIControler quest = HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin as QuestUIControler;
        quest.InitData(DataManager.Levels.GetObject(2000101));
        Assert.Equal("0", TestGame.Label("PanelQuest/Root/levelCount"));
        Host.Click("PanelQuest/Root/BattleButton");
        Assert.Equal(GlobalText.NotEnoughTimes, TestGame.Label(Tip));
        // A second later the lobby scene is still active and the level id is still 1, so no battle
        // was started.
        Engine.Step(1f);
        Assert.Equal("Level", Engine.ActiveScene);
        Assert.Equal(1, GameRunningData.Instance.LevelId);
    }
}
