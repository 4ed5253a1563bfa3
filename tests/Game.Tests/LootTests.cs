/*
 * Kills zombies beside the hero in a solo battle and follows their drops into the save. A plain
 * kill drops gold. A zombie given RandomLoot carries a Gold2 unit and one random item. The shield
 * zombie drops a chest that the stage quest counts. Each drop is picked up within the stepped
 * time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LootTests
{
    [Fact]
    public void KilledZombiesDropGoldRandomLootAndAChestAndTheHeroPicksThemUp()
    {
        Hero hero = TestGame.Battle(1, 5, 38, alone: true);
        GameRunningData save = GameRunningData.Instance;
        int gold = save.GoldSize, gem = save.GemSize, tickets = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);

        Zombie walker = ZombieTests.Spawn(1, hero.transform.position.x + 0.3f);
        walker.TakeDamage(1e6f, 0, hero);
        TestGame.StepUntil(() => BattleScene.Instance.enemiesRoot.GetComponentInChildren<Loot_Gold>() != null, 1f);
        Loot coin = BattleScene.Instance.enemiesRoot.GetComponentInChildren<Loot_Gold>();
        Engine.Step(2f);
        Assert.Equal(gold + 10, save.GoldSize);
        // The coin goes inactive rather than being destroyed, and the same object reappears for
        // the later kill.
        Assert.False(coin.gameObject.activeSelf);

        // The damage leaves room for a MedKit to restore life.
        hero.TakeDamage(500);
        float life = hero.life;
        Zombie fatty = ZombieTests.Spawn(2, hero.transform.position.x + 0.3f, "Prefab/Loot/RandomLoot", 1, -1);
        List<LootUnit> units = fatty.lootUnits;
        // RandomLoot yields two units: Gold2 first, then one of MedKit, Gem or Lottery.
        Assert.Equal(2, units.Count);
        Assert.Equal("Gold2", units[0].lootObj.name);
        Assert.Contains(units[1].lootObj.name, new[] { "MedKit", "Gem", "Lottery" });
        // Returns 0 for an item that was not rolled, so the sums below hold whichever item came.
        int Value(string loot) => units.Find(u => u.lootObj.name == loot)?.lootValue ?? 0;

        fatty.TakeDamage(1e6f, 0, hero);
        Engine.Step(2.5f);
        Assert.Equal(gold + 10 + Value("Gold2"), save.GoldSize);
        Assert.Equal(gem + Value("Gem"), save.GemSize);
        Assert.Equal(tickets + Value("Lottery"), GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1));
        // A MedKit's value is a percent of lifeMax, so a value of 20 restores a fifth of lifeMax.
        Assert.Equal(life + hero.lifeMax * Value("MedKit") / 100f, hero.life, 2);
        Assert.Empty(Array.FindAll(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Loot>(), l => !l._dying));

        Zombie shield = ZombieTests.Spawn(5, hero.transform.position.x + 0.3f);
        shield.TakeDamage(1e6f, 0, hero);
        TestGame.StepUntil(() => coin.gameObject.activeSelf, 1f);
        Engine.Step(2f);
        Assert.False(coin.gameObject.activeSelf);
        // The chest counts one loot toward the stage objective, lights bag slot 1 and adds 50
        // gold.
        Assert.Equal(1, BattleScene.Instance.quest.objectives_stage.lootCount);
        Assert.True(BattleUIController.Instance.lootRewardBag.Find("1").gameObject.activeSelf);
        Assert.Equal(gold + 10 + Value("Gold2") + 50, save.GoldSize);
    }
}
