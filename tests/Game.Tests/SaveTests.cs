using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SavedGameSurvivesARestartAndMissingKeysGiveTheCallersDefault()
    {
        TestGame.Fresh();
        GameRunningData g = GameRunningData.Instance;
        g.GoldSize = 4321;
        g.WeaponsBuyFlag.Add(12);
        g.LevelScore[3] = new[] { true, false, true };
        g.HeroFragments[2] = new Fragment(Fragment_Type.Hero, 2) { HeroFragmentNum = 7 };
        GameRunningData.Save();

        Engine.Reset();
        GameRunningData.Instance = null;
        GameRunningData.Load();
        g = GameRunningData.Instance;
        Assert.Equal(4321, g.GoldSize);
        Assert.Contains(12, g.WeaponsBuyFlag);
        Assert.Equal(new[] { true, false, true }, g.LevelScore[3]);
        Assert.Equal(7, g.HeroFragments[2].HeroFragmentNum);

        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1));
        Assert.Equal("", GameRunningData.LoadData(Pref_Key.WarZone.ToString(), ""));
        Assert.Null(GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString()));
        GameRunningData.Save(Pref_Key.DailyTask_New.ToString(), new Dictionary<int, int> { { 1, 2 } });
        GameRunningData.Save<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        Assert.Null(GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString()));
    }

    [Fact]
    public void DailyTriesGoDownWithPlayAndComeBackOnReset()
    {
        TestGame.Fresh();
        GameRunningData.SaveHardLevelCount(2000101, -1);
        GameRunningData.SaveTJLTypeCountData(2, -1);
        Assert.Equal(Util.HardLevelDefaultCount - 1, GameRunningData.GetHardLevelCount(2000101));
        Assert.Equal(Util.HardLevelDefaultCount, GameRunningData.GetHardLevelCount(2000102));
        Assert.Equal(Util.GetTJLTypeDefaultCount(2) - 1, GameRunningData.GetTJLTypeCount(2));

        GameRunningData.ResetHardLevelCount();
        GameRunningData.ResetTJLCount();
        Assert.Equal(Util.HardLevelDefaultCount, GameRunningData.GetHardLevelCount(2000101));
        Assert.Equal(Util.GetTJLTypeDefaultCount(2), GameRunningData.GetTJLTypeCount(2));
    }
}
