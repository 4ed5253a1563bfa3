// Job B9: the endless lift takes the hero up a floor once a floor is cleared; a fire trap burns the hero standing
// in it and a portal builds the next street; the escape plane at the end of the street ends an escape level.
using System;
using UnityEngine;
using Xunit;

public class StreetTests
{
    private static void KillZombies(Hero hero)
    {
        foreach (Character c in BattleScene.Instance.GetEnemies())
            if (c.IsZombie() && !c.Dying) c.TakeDamage(1e6f, 0, hero);
    }

    [Fact]
    public void B9_ClearingAnEndlessFloorOpensTheLiftDoorThatTakesTheHeroUpAFloor()
    {
        Hero hero = ZombieTests.Start(3000001);
        QuestObjective_EndLess quest = Assert.IsType<QuestObjective_EndLess>(BattleScene.Instance.quest.objectives);
        QuestObjective_StageForEndless floor = Assert.IsType<QuestObjective_StageForEndless>(BattleScene.Instance.quest.objectives_stage);
        Assert.Equal(1, quest.currStage);
        Assert.IsType<HeroAutoForwardState>(hero.currState);
        ZombieTests.StepUntil(() => hero.currState.stateID == hero.defaultState, 10f);
        ZombieTests.StepUntil(() => { KillZombies(hero); return floor.oneLevelFinish; }, 30f);

        Input.SetAxis("Horizontal", 1);
        ZombieTests.StepUntil(() => hero.currState is HeroAutoForwardState, 10f);
        Input.SetAxis("Horizontal", 0);
        ZombieTests.StepUntil(() => quest.currStage == 2, 10f);
        Assert.True(hero.transform.position.x < 0f);
        Assert.False(floor.oneLevelFinish);
        Assert.NotEmpty(BattleScene.Instance.GetComponents<CharacterSpawner>());
        Assert.Equal("2", Engine.Find("StreetControl/5/street1/Background/CengShu").GetComponent<TextMesh>().text);
        Assert.True(GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0) > 0);

        ZombieTests.StepUntil(() => hero.currState.stateID == hero.defaultState, 10f);
        Assert.Equal(hero.moveRange.xMin, hero.transform.position.x, 0);
    }

    [Fact]
    public void B9_TheFireTrapBurnsTheHeroStandingInItAndThePortalBuildsThePortStreet()
    {
        Hero hero = ZombieTests.Start(4);
        FireTrap trap = null;
        ZombieTests.StepUntil(() => (trap = UnityEngine.Object.FindObjectOfType<FireTrap>()) != null, 2f);
        Input.SetAxis("Horizontal", 1);
        ZombieTests.StepUntil(() => hero.transform.position.x >= trap.transform.position.x, 5f);
        Input.SetAxis("Horizontal", 0);
        float life = hero.life;
        ZombieTests.StepUntil(() => hero.life < life, 1f);
        Assert.All(BattleScene.Instance.GetEnemies(), z => Assert.True(z.transform.position.x - hero.transform.position.x > 1.5f));

        Portal portal = UnityEngine.Object.FindObjectOfType<Portal>();
        Assert.Equal(1, StreetControl.Instance.currIndex);
        Input.SetAxis("Horizontal", 1);
        ZombieTests.StepUntil(() => { KillZombies(hero); return StreetControl.Instance.currIndex == 2; }, 20f);
        Input.SetAxis("Horizontal", 0);
        Engine.Step(1f);
        Assert.Equal(portal.transform.localPosition.x, Engine.Find("StreetControl/2").transform.localPosition.x);
        Assert.False(StreetControl.Instance.transform.Find("1").gameObject.activeSelf);
        Assert.False(portal.root.activeSelf);
    }

    [Fact]
    public void B9_TheEscapePlaneAtTheEndOfTheStreetEndsTheEscapeLevel()
    {
        Hero hero = ZombieTests.Start(3);
        Input.SetAxis("Horizontal", 1);
        ZombieTests.StepUntil(() => BattleScene.Instance.isComplete, 45f);
        Input.SetAxis("Horizontal", 0);

        Transform plane = BattleScene.Instance.otherObjectRoot.Find("CompleteAircraft");
        Assert.Equal(61.5f, plane.position.x);
        Assert.False(plane.GetComponent<Collider2D>().enabled);
        Assert.True(BattleScene.Instance.quest.objectives.isFinished);
    }
}
