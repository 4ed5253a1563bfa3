/*
 * Plays three battle levels with a lone hero by setting the Horizontal axis and stepping frames
 * until a condition holds. KillZombies clears the way on each check, so the tests exercise the
 * lift door, fire trap, portal and escape plane rather than combat.
 */
using System;
using UnityEngine;
using Xunit;

public class StreetTests
{
    private static void KillZombies(Hero hero)
    {
        // Hits only zombies that are not already dying, each once with 1e6 damage credited to the
        // hero.
        foreach (Character c in BattleScene.Instance.GetEnemies())
            if (c.IsZombie() && !c.Dying) c.TakeDamage(1e6f, 0, hero);
    }

    [Fact]
    public void ClearingAnEndlessFloorOpensTheLiftDoorThatTakesTheHeroUpAFloor()
    {
        Hero hero = TestGame.Battle(3000001, 5, 38, alone: true);
        QuestObjective_EndLess quest = Assert.IsType<QuestObjective_EndLess>(BattleScene.Instance.quest.objectives);
        QuestObjective_StageForEndless floor = Assert.IsType<QuestObjective_StageForEndless>(BattleScene.Instance.quest.objectives_stage);
        Assert.Equal(1, quest.currStage);
        Assert.IsType<HeroAutoForwardState>(hero.currState);
        // The hero enters in the auto-forward state, and the test waits for its default state
        // before fighting.
        TestGame.StepUntil(() => hero.currState.stateID == hero.defaultState, 10f);
        TestGame.StepUntil(() => { KillZombies(hero); return floor.oneLevelFinish; }, 30f);

        // Walking right on a cleared floor puts the hero back into the auto-forward state, which
        // carries it up to the next floor.
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => hero.currState is HeroAutoForwardState, 10f);
        Input.SetAxis("Horizontal", 0);
        TestGame.StepUntil(() => quest.currStage == 2, 10f);
        // The next floor is rebuilt rather than continued: the hero is placed left of the origin
        // and the finish flag starts false again.
        Assert.True(hero.transform.position.x < 0f);
        Assert.False(floor.oneLevelFinish);
        Assert.NotEmpty(BattleScene.Instance.GetComponents<CharacterSpawner>());
        Assert.Equal("2", Engine.Find("StreetControl/5/street1/Background/CengShu").GetComponent<TextMesh>().text);
        Assert.True(GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0) > 0);

        TestGame.StepUntil(() => hero.currState.stateID == hero.defaultState, 10f);
        // Precision 0 rounds both values to whole units, so the hero only needs to stop within
        // about half a unit of moveRange.xMin.
        Assert.Equal(hero.moveRange.xMin, hero.transform.position.x, 0);
    }

    [Fact]
    public void TheFireTrapBurnsTheHeroStandingInItAndThePortalBuildsThePortStreet()
    {
        Hero hero = TestGame.Battle(4, 5, 38, alone: true);
        FireTrap trap = null;
        // The assignment inside the lambda keeps the found trap for the walk and the position
        // check below.
        TestGame.StepUntil(() => (trap = UnityEngine.Object.FindObjectOfType<FireTrap>()) != null, 2f);
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => hero.transform.position.x >= trap.transform.position.x, 5f);
        Input.SetAxis("Horizontal", 0);
        float life = hero.life;
        TestGame.StepUntil(() => hero.life < life, 1f);
        // Every enemy is still more than 1.5 units to the hero's right, so no zombie is beside the
        // hero when its life drops.
        Assert.All(BattleScene.Instance.GetEnemies(), z => Assert.True(z.transform.position.x - hero.transform.position.x > 1.5f));

        Portal portal = UnityEngine.Object.FindObjectOfType<Portal>();
        Assert.Equal(1, StreetControl.Instance.currIndex);
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => { KillZombies(hero); return StreetControl.Instance.currIndex == 2; }, 20f);
        Input.SetAxis("Horizontal", 0);
        Engine.Step(1f);
        // The port street is placed at the portal's local x, and afterwards the first street and
        // the portal are hidden.
        Assert.Equal(portal.transform.localPosition.x, Engine.Find("StreetControl/2").transform.localPosition.x);
        Assert.False(StreetControl.Instance.transform.Find("1").gameObject.activeSelf);
        Assert.False(portal.root.activeSelf);
    }

    [Fact]
    public void TheEscapePlaneAtTheEndOfTheStreetEndsTheEscapeLevel()
    {
        Hero hero = TestGame.Battle(3, 5, 38, alone: true);
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => BattleScene.Instance.isComplete, 45f);
        Input.SetAxis("Horizontal", 0);

        Transform plane = BattleScene.Instance.otherObjectRoot.Find("CompleteAircraft");
        Assert.Equal(61.5f, plane.position.x);
        Assert.False(plane.GetComponent<Collider2D>().enabled);
        Assert.True(BattleScene.Instance.quest.objectives.isFinished);
    }
}
