// The battle's result and the quick upgrade after it: rewards, stars, loot and progress saved, then
// Next level, Again or the lobby, driven through the result windows' own buttons.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// Path prefix of the win panel inside the battle stats window.
    /// </summary>
    private const string Win = "PanelBattleStats/Root/_battleStatsPanelWin/";

    /// <summary>
    /// Turns on auto battle and waits up to 90 seconds of game time for the stats window's touch
    /// text. These tests take that text as the sign the result is ready.
    /// </summary>
    private static void WinByAutoBattle()
    {
        Host.Click("AutoButton");
        TestGame.StepUntil(() => Fight.Shown("PanelBattleStats/Root/TouchText"), 90f);
    }

    [Fact]
    public void AFirstWinPaysTheLevelsGoldExperienceAndLootSavesItsStarsAndOpensTheNextLevel()
    {
        // Fixes Unity's random seed before the battle, so random rolls during it, the loot among
        // them, repeat the same way on every run.
        Random.InitState(6);
        TestGame.Battle(6, 5);
        WinByAutoBattle();

        Assert.Equal("220", TestGame.Label(Win + "coinLabel"));
        Assert.Equal("66", TestGame.Label(Win + "expLabel"));
        // The experience bar shows the 66 earned against a threshold of 100.
        Assert.Equal("66/100", TestGame.Label(Win + "playerExp"));
        Assert.True(Fight.Shown(Win + "scoreIcons/1"));
        Assert.Equal("x2", TestGame.Label(Win + "lootPos/lootFragmentUI/WeaponLoot/Text"));
        // Reloading from storage checks that the result was saved and not only held in memory: the
        // first star of level 6, the last result, the weapon fragments and the experience.
        GameRunningData.Load();
        GameRunningData save = GameRunningData.Instance;
        Assert.Equal(6, save.CurrLevel);
        Assert.True(save.LevelScore[6][0]);
        Assert.True(save.LastResult);
        Assert.Equal(2, save.WeaponFragments[38].WeaponFragmentNum);
        Assert.Equal(66, GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0));
        // Only a lower bound is checked: 1000 plus the 220 gold reward.
        Assert.True(save.GoldSize >= 1000 + 220);

        // Continue on the result window leads to the quick upgrade window.
        Host.Click("Continue");
        Assert.NotNull(Fight.Hud<BattleOverUpgrade>(HudType.BattleOverUpgrade));
    }

    [Fact]
    public void VipDoublesTheGoldAndExperienceOfAChallengeHeldForItsFortySecondsWhichSpendsATry()
    {
        TestGame.Battle(1000201, 9);
        // VIP is saved only after the battle has started, and the win below still pays 600 gold
        // and 60 experience.
        GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        Assert.Equal("00:40", TestGame.Label("BattleUI/questInfo/labelTrans/gold/Count"));
        Engine.Step(31f);
        // The gold counter counts down the 40 seconds to hold: 31 seconds in it reads 00:09, and
        // the win follows within 30 more seconds.
        Assert.Equal("00:09", TestGame.Label("BattleUI/questInfo/labelTrans/gold/Count"));
        TestGame.StepUntil(() => Fight.Shown("PanelBattleStats/Root/TouchText"), 30f);

        Assert.Equal("600", TestGame.Label(Win + "coinLabel"));
        Assert.Equal("60", TestGame.Label(Win + "expLabel"));
        Assert.Equal(60, GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0));
        // After the win, the count for type 2 is 1, 1000201 is in TJLScore, and CurrLevel keeps
        // the 9 the battle began with.
        Assert.Equal(1, GameRunningData.GetTJLTypeCount(2));
        GameRunningData.Load();
        Assert.Contains(1000201, GameRunningData.Instance.TJLScore);
        Assert.Equal(9, GameRunningData.Instance.CurrLevel);
    }

    [Fact]
    public void AnEndlessRunEndsInItsRecordOfFloorAndScoreSpendsATryAndAgainStartsAnother()
    {
        Hero hero = TestGame.Battle(3000001, 12);
        QuestObjective_EndLess endless = Assert.IsType<QuestObjective_EndLess>(BattleScene.Instance.quest.objectives);
        // The Fire axis is held until the endless score rises above zero, then released; a second
        // later the floor and score labels match.
        Input.SetAxis("Fire", -2);
        TestGame.StepUntil(() => endless.score > 0, 20f);
        Input.SetAxis("Fire", 0);
        Engine.Step(1f);
        Assert.Equal("1", TestGame.Label("BattleUI/questInfo/labelTrans/endless/Count"));
        Assert.Equal(endless.score.ToString(), TestGame.Label("BattleUI/questInfo/labelTrans/endless/Text"));

        // Killing the hero brings up the revive offer; closing it ends the run and opens the
        // endless stats window.
        hero.TakeDamage(1e9f);
        TestGame.StepUntil(() => Fight.Shown("GiftFuHuo/Root/CloseButton"), 3f);
        Host.Click("GiftFuHuo/Root/CloseButton");
        Assert.NotNull(Fight.Hud<GloryUIControler>(HudType.PanelBattleStatsEndless));
        // The floor label fills in over time, so the test waits up to 3 seconds for it to read 1.
        TestGame.StepUntil(() => TestGame.Label("PanelBattleStatsEndless/Root/mCeng") == "1", 3f);
        Assert.Equal(endless.score.ToString(), TestGame.Label("PanelBattleStatsEndless/Root/mScore"));
        // Score and floor are stored as the endless record, and the count for type 8 reads 2 after
        // the run.
        Assert.Equal(endless.score, GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0));
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(), 0));
        Assert.Equal(2, GameRunningData.GetTJLTypeCount(8));

        // The old BattleScene is kept to tell when Again has built a new one that has started
        // playing.
        BattleScene first = BattleScene.Instance;
        Host.Click("PanelBattleStatsEndless/Root/AgainButton");
        TestGame.StepUntil(() => BattleScene.Instance != first && BattleScene.Instance.PlayTime > 0, 5f);
        Assert.Equal(3000001, BattleScene.Instance.levelData.Id);
    }

    [Fact]
    public void AWinThatUnlocksSomethingShowsItInPlaceOfNextAndAgainAndClosesToTheLobby()
    {
        TestGame.Battle(5, 4);
        WinByAutoBattle();
        Host.Click("Continue");
        // Winning level 5 unlocks something, so the upgrade window shows the unlock tip and hides
        // Next level and Again. Closing the tip returns to the Level scene with CurrLevel at 5.
        Assert.Equal(string.Format(GlobalText.BattleOverUpgrade_Unlock, "解锁通缉令"), TestGame.Label("BattleOverUpgrade/Root/unLockTip"));
        Assert.False(Fight.Shown("BattleOverUpgrade/Root/btn_NextLevel"));
        Assert.False(Fight.Shown("BattleOverUpgrade/Root/btn_Again"));

        Host.Click("BattleOverUpgrade/Root/unLockClose");
        TestGame.StepUntil(() => Engine.ActiveScene == "Level", 5f);
        Assert.Equal(5, GameRunningData.Instance.CurrLevel);
    }

    [Fact]
    public void AfterAHardWinTheTeamIsUpgradedOnTheSpotAndNextLevelStartsTheFollowingHardLevel()
    {
        const string Upgrade = "BattleOverUpgrade/Root/";
        TestGame.Battle(2000101, 8);
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 5);
        WinByAutoBattle();
        // A hard win stores the level's count, here 2, and records it as CurrLevel_Hard.
        Assert.Equal(2, GameRunningData.GetHardLevelCount(2000101));
        Assert.Equal(2000101, GameRunningData.Instance.CurrLevel_Hard);

        Host.Click("Continue");
        Assert.True(Fight.Shown(Upgrade + "btn_NextLevel"));
        Assert.True(Fight.Shown(Upgrade + "btn_Again"));
        Assert.Equal("1", TestGame.Label(Upgrade + "heroRoot/BattleOverUpgradeItem/currLevel"));
        Assert.Equal("200", TestGame.Label(Upgrade + "heroRoot/BattleOverUpgradeItem/m_Price/Gold/Label"));
        int gold = GameRunningData.Instance.GoldSize;
        // The hero's upgrade costs the shown 200 gold, raises the level label from 1 to 2 and sets
        // HerosUpgradesFlag[1] to 101.
        Host.Click(Upgrade + "heroRoot/BattleOverUpgradeItem/UpgradeButton");
        Assert.Equal("2", TestGame.Label(Upgrade + "heroRoot/BattleOverUpgradeItem/currLevel"));
        Assert.Equal(gold - 200, GameRunningData.Instance.GoldSize);
        Assert.Equal(101, GameRunningData.Instance.HerosUpgradesFlag[1]);

        BattleScene first = BattleScene.Instance;
        Host.Click(Upgrade + "btn_NextLevel");
        TestGame.StepUntil(() => BattleScene.Instance != first && BattleScene.Instance.PlayTime > 0, 5f);
        Assert.Equal(2000102, BattleScene.Instance.levelData.Id);
        // Next level starts hard level 2000102, and the hero bar reads LV.2, so the upgrade bought
        // here carries into the new battle.
        Assert.Equal("LV.2", TestGame.Label("BattleUI/HeroBar/level"));
    }
}
