// The fight loop. Nothing in the game creates MockFights: it is a tool object a designer drops into the
// MainMenu scene, as the example does when started with the argument mockfights. It plays the battles of
// Data/MockFights one after another at the rows' time scale, each row's Times times, with auto battle; a dead
// hero is made again instead of the game being over; each battle's outcome is appended to the designer's
// Design/MockFights.csv beside the project.
using System.IO;
using UnityEngine;
using Xunit;

public class MockFightTests
{
    [Fact]
    public void TheFightLoopPlaysTheTablesBattlesOneAfterAnotherAndRemakesADeadHero()
    {
        TestGame.Fresh();
        // The record lives outside Assets, four directories up from dataPath.
        string record = Path.GetFullPath(Application.dataPath + "../../../../Design/MockFights.csv");
        // File.Delete throws when the directory is missing, so the directory is made first.
        Directory.CreateDirectory(Path.GetDirectoryName(record));
        // A record left by an earlier run would shift the lines read below.
        File.Delete(record);
        try
        {
            Scenes.Register();
            Engine.LoadScene("MainMenu");
            Engine.Step(0.5f);
            Engine.Spawn(Scenes.MockFights);
            // PlayTime above 1 means the first battle is really under way, not just loaded.
            TestGame.StepUntil(() => BattleScene.Instance != null && BattleScene.Instance.PlayTime > 1, 5f);
            Hero hero = BattleScene.Instance.GetHero();
            Assert.Equal(1, BattleScene.Instance.levelData.Id);
            Assert.Equal(2f, Time.timeScale);
            Assert.True(hero.autoBattle);

            // A billion damage kills the hero in one hit, whatever its life.
            hero.TakeDamage(1e9f);
            TestGame.StepUntil(() => !hero.Dying, 5f);
            Assert.Equal(1, MockFights.Instance.heroDieTime);
            // The loop remakes the hero and counts the death instead of opening the revive offer.
            Assert.Null(HudManager.Instance.GetOpenHud(HudType.GiftFuHuo));

            // One play left of the first row means its second play is about to begin in a new
            // BattleScene.
            TestGame.StepUntil(() => MockFights.Instance.oneLevelTimesLeft == 1, 60f);
            BattleScene first = BattleScene.Instance;
            TestGame.StepUntil(() => BattleScene.Instance != first && BattleScene.Instance.PlayTime > 0, 5f);
            Assert.Equal(1, BattleScene.Instance.levelData.Id);
            string[] lines = File.ReadAllLines(record);
            Assert.Equal("LevelID,HeroLife,HeroDieTime,PartnerLife,PlayTime", lines[0]);
            // The first record row is level 1 with one hero death.
            Assert.Equal(new[] { "1", "1" }, new[] { lines[1].Split(',')[0], lines[1].Split(',')[2] });

            TestGame.StepUntil(() => MockFights.Instance.currCsvId == 2, 60f);
            TestGame.StepUntil(() => BattleScene.Instance.levelData.Id == 7, 5f);
            Assert.Equal(2, BattleScene.Instance.GetHero().id);
            // The second row switches to level 7 with hero 2 and partner 82.
            Assert.Equal(82, BattleScene.Instance.partner[0].id);
        }
        finally
        {
            // The tool object keeps playing rows if left behind, so it is destroyed even when an
            // assert fails.
            Object.DestroyImmediate(MockFights.Instance.gameObject);
            File.Delete(record);
        }
    }
}
