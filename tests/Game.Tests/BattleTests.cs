// The battle jobs, driven as the example does: the Battle scene loaded for a saved game (or reached from the
// main menu), input through the axes the game reads, clicks on its buttons, frames stepped.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void NewGameStartsTheTutorialBattleWithItsStreetHeroSpawnersAndObjective()
    {
        TestGame.Fresh();
        TestGame.StartGame();

        Assert.Equal("Battle", Engine.ActiveScene);
        Hero hero = BattleScene.Instance.GetHero();
        Assert.Equal(1, hero.id);
        // The tutorial hero starts at x = -3 with weapon 1 mounted and no partner.
        Assert.Equal(-3f, hero.transform.position.x, 2);
        Assert.NotNull(hero.weaponMount.Find("1"));
        Assert.Empty(BattleScene.Instance.partner);
        Assert.Equal(3, Engine.Find("Battle/StreetControl/1").transform.childCount);
        Assert.Equal(2, BattleScene.Instance.GetComponents<CharacterSpawner>().Length);
        QuestObjective_Kill kill = Assert.IsType<QuestObjective_Kill>(BattleScene.Instance.quest.objectives);
        Assert.Equal(5f, kill.target);
        Assert.Equal("LV.1", TestGame.Label("BattleUI/HeroBar/level"));
        Assert.Equal("99999/99999", TestGame.Label("BattleUI/HeroBar/lifeBar/lifeText"));
        Assert.Contains("指挥官，欢迎来到末日战场", Host.Show("UI Root"));
    }

    [Fact]
    public void TheHeroWalksWithTheHorizontalAxisWithinItsRangeAndTheCameraFollows()
    {
        Hero hero = TestGame.Battle(1, 5);
        Vector3 start = hero.transform.position;
        // Vertical input moves the hero only in y.
        Input.SetAxis("Vertical", 1);
        Engine.Step(0.5f);
        Input.SetAxis("Vertical", 0);
        Assert.Equal(start.x, hero.transform.position.x, 2);
        Assert.True(hero.transform.position.y > start.y);

        Input.SetAxis("Horizontal", 1);
        Engine.Step(2f);
        Assert.True(hero.transform.position.x > 0.5f);
        Assert.True(hero.animator.GetBool("moving"));
        Assert.True(CameraManager.Instance.transform.position.x > 0f);

        // Ten more seconds pin the hero at moveRange.xMax (13.6), while the camera stops at x =
        // 10.
        Engine.Step(10f);
        Assert.Equal(hero.moveRange.xMax, hero.transform.position.x, 2);
        Assert.Equal(13.6f, hero.moveRange.xMax, 2);
        Assert.Equal(10f, CameraManager.Instance.transform.position.x, 2);
    }

    [Fact]
    public void FiringCountsTheAmmoDownReloadsAndTheSecondWeaponAndAPickedUpWeaponTakeTheirSlots()
    {
        Hero hero = TestGame.Battle(1, 5, 0);
        Assert.Equal("无限  ", TestGame.Label("BattleUI/HeroBar/AmmoText"));
        // Fire at -1 selects slot 1 and shoots. One shot leaves 11 of 12 rounds.
        Input.SetAxis("Fire", -1);
        Engine.Step(0.2f);
        Assert.Equal(1, hero.weaponIndex);
        Assert.Equal("11/12", TestGame.Label("BattleUI/HeroBar/AmmoText"));

        TestGame.StepUntil(() => TestGame.Label("BattleUI/HeroBar/AmmoText") == "0/12", 8f);
        Input.SetAxis("Fire", 0);
        // An empty magazine sets changeWeaponAmmo, and 2.4 s covers the reload back to 12/12.
        Assert.True(hero.changeWeaponAmmo);
        Engine.Step(2.4f);
        Assert.Equal("12/12", TestGame.Label("BattleUI/HeroBar/AmmoText"));

        // The loot is placed on the hero and initialised from its pool entry, so it is picked up
        // within the next steps. It fills weapons[2] and attack button 1.
        GameObject loot = PoolManager.Instance.BorrowResource("Prefab/Loot/Weapon_M4");
        loot.transform.position = hero.transform.position;
        loot.GetComponent<Loot>().Init(PoolManager.Instance._resourcePool["Prefab/Loot/Weapon_M4"]);
        Engine.Step(0.5f);
        Assert.Equal(12, hero.weapons[2].WeaponId);
        Assert.Equal(12, BattleUIController.Instance.attackButtons[1].wd.Id);
        Assert.Equal("30/30", TestGame.Label("BattleUI/HeroBar/AmmoText"));

        Input.SetAxis("Fire", -2);
        Engine.Step(0.5f);
        Assert.Equal(2, hero.weaponIndex);
        string ammo = TestGame.Label("BattleUI/HeroBar/AmmoText");
        Assert.EndsWith("/30", ammo);
        // Half a second of fire from slot 2 spends some of its 30 rounds.
        Assert.True(int.Parse(ammo.Split('/')[0]) < 30);
    }

    [Fact]
    public void TheSkillStrikesAroundAfterItsCooldownMeleeHitsTheZombieInFrontAndRollDashes()
    {
        Hero hero = TestGame.Battle(2, 5);
        // A press before the cooldown ends leaves the state at Other. The wait allows up to 21 s
        // for the skill to become ready.
        Host.Click("DaoSkillButton");
        Assert.Equal(HeroState.Other, hero.heroState);
        TestGame.StepUntil(() => BattleUIController.Instance.DaZhao_RollButton.IsCanRoll(), 21f);

        Input.SetAxis("Horizontal", 1);
        Character near = null;
        // The assignment inside the lambda keeps the first live enemy that is 0 to 1.2 ahead of
        // the hero.
        TestGame.StepUntil(() => (near = System.Array.Find(BattleScene.Instance.GetEnemies(), e => !e.Dying && e.transform.position.x - hero.transform.position.x is > 0f and < 1.2f)) != null, 10f);
        Input.SetAxis("Horizontal", 0);
        float life = near.life;
        Host.Click("DaoSkillButton");
        Assert.Equal(HeroState.DaoSkill, hero.heroState);
        Engine.Step(1f);
        Assert.True(near.life < life);
        Assert.Equal(HeroState.Other, hero.heroState);
        Assert.False(BattleUIController.Instance.DaZhao_RollButton.IsCanRoll());

        life = near.life;
        Input.SetAxis("Fire", 1);
        Engine.Step(0.1f);
        Assert.Equal(HeroState.MeleeAttack, hero.heroState);
        Engine.Step(0.5f);
        // The blow may kill the enemy, so Dying is accepted as well as lost life.
        Assert.True(near.life < life || near.Dying);
        Input.SetAxis("Fire", 0);
        Engine.Step(0.6f);
        Assert.Equal(HeroState.Other, hero.heroState);

        float x = hero.transform.position.x;
        Input.SetAxis("Roll", 1);
        Engine.Step(0.1f);
        Input.SetAxis("Roll", 0);
        Assert.Equal(HeroState.Rolling, hero.heroState);
        Engine.Step(0.6f);
        Assert.Equal(HeroState.Other, hero.heroState);
        // One roll moves the hero exactly RollSpeedScaleCorrection, then the roll button cools
        // down.
        Assert.Equal(x + hero.heroData.RollSpeedScaleCorrection, hero.transform.position.x, 2);
        Assert.False(BattleUIController.Instance.rollButton.IsCanRoll());
    }

    [Fact]
    public void AnArmourBrokenBySomeRestrainingFireLetsTheWeaponButtonStrikeTheBreakFinisher()
    {
        // Guide zone 85 is taken off the finished list. The test later expects guide 851 open once
        // the armour breaks.
        Hero hero = TestGame.Battle(1, 5, 38, progress: g => g.FinishedGuideZoneID.Remove(85));
        Engine.Step(5f);
        CharacterSpawner spawner = BattleScene.Instance.gameObject.AddComponent<CharacterSpawner>();
        spawner.parent = BattleScene.Instance.enemiesRoot;
        // One zombie of id 5 is spawned at x = 1. Loot and attack mode are empty strings.
        spawner.data = new LevelSpawnerData { ZombieId = 5, StartX = -10, SpawnX = 1, SpawnY = -0.5f, Capacity = 1, Count = 1, Probability = 1, LootPrefabPath = string.Empty, AttackMode = string.Empty };
        Engine.Step(0.2f);
        Zombie shield = System.Array.Find(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>(), z => z.id == 5);
        Assert.Equal(1f, shield.transform.position.x, 1);

        Input.SetAxis("Fire", -2);
        TestGame.StepUntil(() => BattleScene.Instance.currBreakZombie.Count > 0, 5f);
        Input.SetAxis("Fire", 0);
        Engine.Step(0.1f);
        Assert.Equal(851, (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide.Id);
        // The two mask clicks, 0.6 s apart, close the guide before the button is used.
        Host.Click("Mask");
        Engine.Step(0.6f);
        Host.Click("Mask");
        WeaponButton frost = BattleUIController.Instance.attackButtons[1];
        Assert.True(frost.canBreak);
        float life = shield.life;

        // Press and Release run with no frame between them. That alone must start the finisher.
        frost.Press();
        frost.Release();
        Assert.Equal(HeroState.Breaking, hero.heroState);
        Engine.Step(0.5f);
        Assert.True(shield.life < life);
        Assert.NotNull(Engine.Find("otherObjectRoot/Jack/Break_38"));
        Engine.Step(0.7f);
        Assert.Equal(HeroState.Other, hero.heroState);
    }

    [Fact]
    public void AutoBattleAdvancesTargetsAndFiresUntilManualInputTakesBack()
    {
        Hero hero = TestGame.Battle(1, 5);
        Host.Click("AutoButton");
        Assert.True(hero.autoBattle);
        Assert.Equal(2013, hero.currState.stateID);
        Assert.True(Engine.Find("AutoButton/auto").activeSelf);

        TestGame.StepUntil(() => hero.currState.stateID == 2015, 8f);
        Assert.True(hero.transform.position.x > -2f);
        Assert.Equal(3002, BattleScene.Instance.partner[0].currState.stateID);
        TestGame.StepUntil(() => BattleScene.Instance.quest.objectives.counter >= 1, 5f);
        string ammo = TestGame.Label("BattleUI/HeroBar/AmmoText");
        Assert.True(int.Parse(ammo.Split('/')[0]) < int.Parse(ammo.Split('/')[1]));

        // One 0.1 s step of manual input ends auto battle and flips the button icon.
        Input.SetAxis("Horizontal", -1);
        Engine.Step(0.1f);
        Assert.False(hero.autoBattle);
        Assert.Equal(1000, hero.currState.stateID);
        Assert.True(Engine.Find("AutoButton/unAuto").activeSelf);
    }

    [Fact]
    public void AutoBattleIsHiddenBeforeLevelTwoAndForSaleWithoutVipFromLevelNine()
    {
        TestGame.Battle(1, 1);
        // The button is inactive on level 1.
        Assert.False(Engine.Find("Battle/BattleUI/otherUI/AutoButton").activeSelf);

        TestGame.Battle(1, 9);
        AutoButton button = Engine.Find("Battle/BattleUI/otherUI/AutoButton").GetComponent<AutoButton>();
        Assert.Equal(AutoButton_Flag.BUY, button.flag);

        // Saving HasVIP alone does not change the button. The broadcast makes it re-read the flag
        // without a reload.
        GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TOP_VIP.ToString());
        Assert.Equal(AutoButton_Flag.CAN_USE, button.flag);
        Host.Click("AutoButton");
        Assert.True(BattleScene.Instance.GetHero().autoBattle);
    }
}
