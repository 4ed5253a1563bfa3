/*
 * Battle tests for zombies. Spawn adds a CharacterSpawner whose level row asks for one zombie at
 * the hero's height, then steps until a living zombie of that id appears under enemiesRoot. The
 * first test checks that the level table's three idle walkers chase the hero once he walks right,
 * then bite him, and that the life label follows. The second test forces each boss skill state by
 * id. It checks that the state's type name equals the class name in the state table, that the hero
 * loses life while the skill runs, and that the state then returns to id 3.
 */
using System;
using UnityEngine;
using Xunit;

public class ZombieTests
{
    /// <summary>A zombie of the given id put at x on the hero's line by a spawner, as a level's table row would.</summary>
    internal static Zombie Spawn(int zombieId, float x, string lootPath = "", int lootCount = 0, int lootValue = 0)
    {
        CharacterSpawner spawner = BattleScene.Instance.gameObject.AddComponent<CharacterSpawner>();
        spawner.parent = BattleScene.Instance.enemiesRoot;
        spawner.data = new LevelSpawnerData
        {
            ZombieId = zombieId, StartX = -20, SpawnX = x, SpawnY = BattleScene.Instance.hero.transform.position.y,
            Capacity = 1, Count = 1, Probability = 1, AttackMode = string.Empty,
            LootPrefabPath = lootPath, LootCount = lootCount, LootValue = lootValue,
        };
        Zombie zombie = null;
        // Skipping dying zombies keeps a boss killed in an earlier loop pass from being returned
        // for a repeated id.
        TestGame.StepUntil(() => (zombie = Array.Find(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>(), z => z.id == zombieId && !z.Dying)) != null, 2f);
        return zombie;
    }

    [Fact]
    public void TheLevelTableSpawnsWalkersThatComeForTheHeroAndBiteHim()
    {
        Hero hero = TestGame.Battle(1, 5, 38, alone: true);
        Zombie[] walkers = null;
        // Waits until exactly three zombies exist, the level table's walkers.
        TestGame.StepUntil(() => (walkers = BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>()).Length == 3, 5f);
        Assert.All(walkers, z => Assert.Equal(1, z.id));
        Assert.All(walkers, z => Assert.IsType<IdleState>(z.currState));

        // Holding right moves the hero past x 1 toward the walkers, then the axis is released so
        // he stands still.
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => hero.transform.position.x > 1f, 3f);
        Input.SetAxis("Horizontal", 0);
        TestGame.StepUntil(() => Array.Exists(walkers, z => z.currState is AttackMoveState), 2f);
        // Up to 8 seconds for a bite to lower the hero's life.
        TestGame.StepUntil(() => hero.life < hero.lifeMax, 8f);

        // At least one walker must be attacking within 1.5 units of the hero.
        Assert.Contains(walkers, z => z.currState is AttackState && Mathf.Abs(z.transform.position.x - hero.transform.position.x) < 1.5f);
        // The bar shows life and max truncated to whole numbers, for example 37.6 of 50 shows as
        // "37/50".
        Assert.Equal((int)hero.life + "/" + (int)hero.lifeMax, TestGame.Label("BattleUI/HeroBar/lifeBar/lifeText"));
    }

    [Fact]
    public void BossSkillsFoundByTheirClassNamesHurtTheHeroAndTheTriggersTurnBackToTheChase()
    {
        Hero hero = TestGame.Battle(1, 5, 38, alone: true);
        // Each pair is a zombie id and the skill state id forced on it; zombie 12 is tried with
        // three skills.
        foreach ((int zombieId, int skill) in new[] { (12, 18), (12, 17), (12, 19), (10, 14), (10, 15), (11, 16) })
        {
            Zombie boss = Spawn(zombieId, hero.transform.position.x + 4);
            // The target is set directly so the skill has the hero to act on without waiting for
            // detection.
            boss.target = hero;
            boss.ChangeState(skill);
            Assert.Equal(DataManager.States.GetObject(skill).ClassName, boss.currState.GetType().Name);

            float life = hero.life;
            bool hurtBySkill = false;
            TestGame.StepUntil(() =>
            {
                // The OR keeps the flag true once any hit is seen during the skill state, even if
                // later frames show no new loss.
                hurtBySkill |= boss.currState.stateID == skill && hero.life < life;
                return boss.currState.stateID != skill;
            }, 5f);
            Assert.True(hurtBySkill, "skill state " + skill);
            Assert.Equal(3, boss.currState.stateID);
            // Killing the boss before the next pass leaves only one boss acting on the hero at a
            // time.
            boss.OnDead();
        }
        // Any trap groups the skills left must be gone within 3 seconds.
        TestGame.StepUntil(() => BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Trap_Group>().Length == 0, 3f);
    }
}
