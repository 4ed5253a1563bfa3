using System;
using UnityEngine;
using Xunit;

public class DamageTests
{
    /// <summary>
    /// The text is found by exact position match with the head effect point. The result is null if
    /// nothing sits there.
    /// </summary>
    private static NewDamageText TextOver(Character c) =>
        Array.Find(UnityEngine.Object.FindObjectsOfType<NewDamageText>(), t => t.transform.position == c.headEffectpos.position);

    [Fact]
    public void PistolShotsCountTheComboAndKillAWalkerAndABiteOnTheHeroResetsTheCombo()
    {
        Hero hero = TestGame.Battle(1, 5, 38, alone: true);
        // The wait ends only when exactly three zombies exist before the hero moves.
        TestGame.StepUntil(() => BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>().Length == 3, 5f);
        Input.SetAxis("Horizontal", 1);
        TestGame.StepUntil(() => hero.transform.position.x > 1f, 3f);
        Input.SetAxis("Horizontal", 0);

        Input.SetAxis("Fire", -1);
        TestGame.StepUntil(() => BattleScene.Instance.quest.objectives.counter >= 1, 10f);
        Assert.Contains(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>(), z => z.Dying && z.life == 0);
        int combo = Combo.ComboCounter;
        Assert.True(combo >= 3);
        Assert.Equal(combo.ToString(), TestGame.Label("BattleUI/otherUI/Combo/Bg/Number"));
        Assert.Equal(combo, BattleScene.Instance.maxCombo);
        // Each combo hit adds 0.002 to the damage scale: a combo of 5 gives 1.01.
        Assert.Equal(1f + combo * 0.002f, BattleScene.Instance.comboDamageScale, 4);

        Zombie biter = Array.Find(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>(), z => !z.Dying);
        float life = hero.life;
        // A hit on the hero resets the combo to 0 and hides its background.
        biter.Attack(hero);
        Assert.True(hero.life < life);
        Assert.Equal(0, Combo.ComboCounter);
        Assert.False(BattleUIController.Instance.GetComponentInChildren<Combo>().Bg.activeSelf);

        TestGame.StepUntil(() => Combo.ComboCounter >= 2, 3f);
        Input.SetAxis("Fire", 0);
        // 2.5 s without firing lets the combo lapse to 0.
        Engine.Step(2.5f);
        Assert.Equal(0, Combo.ComboCounter);
        Assert.False(BattleUIController.Instance.GetComponentInChildren<Combo>().Bg.activeSelf);
    }

    [Fact]
    public void IceHitsTheThunderSpitterHarderInYellowTheFireRunnerSofterInGreenAndABrokenShieldShowsCrits()
    {
        Hero hero = TestGame.Battle(1, 5, 38, alone: true);
        Zombie walker = ZombieTests.Spawn(1, 9), spitter = ZombieTests.Spawn(4, 10), runner = ZombieTests.Spawn(3, 11);
        // Ice at 100 deals 100 to the walker in white, 130 to the spitter in yellow with KeZhi,
        // and 70 to the runner in green.
        foreach ((Zombie zombie, float damage, Color color, string mark) in new[]
        {
            (walker, 100f, Color.white, null), (spitter, 130f, Color.yellow, "KeZhi"), (runner, 70f, Color.green, null),
        })
        {
            float life = zombie.life;
            zombie.TakeDamage(100, (int)WeaponAttackType.Ice, hero);
            Assert.Equal(damage, life - zombie.life, 3);
            NewDamageText text = TextOver(zombie);
            // The label shows the damage truncated to an int.
            Assert.Equal(((int)damage).ToString(), text.GetComponentInChildren<UILabel>().text);
            Assert.Equal(color, text.GetComponentInChildren<UILabel>().color);
            foreach (string child in new[] { "KeZhi", "BaoJi" })
                Assert.Equal(child == mark, text.transform.Find(child).gameObject.activeSelf);
        }

        Zombie shield = ZombieTests.Spawn(5, 12);
        // AddBreakTime puts the shield zombie into BreakState. A hit in that state shows BaoJi.
        Assert.True(shield.AddBreakTime(5));
        Assert.IsType<BreakState>(shield.currState);
        shield.TakeDamage(100, 0, hero);
        Assert.True(TextOver(shield).transform.Find("BaoJi").gameObject.activeSelf);
    }
}
