/*
 * Writes gold, a bought weapon, level stars and hero fragments, then saves. The engine is reset
 * and the instance cleared, so Load must rebuild every value from storage before each is compared.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SavedGameSurvivesARestart()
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
    }
}
