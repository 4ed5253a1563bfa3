/*
 * Runs the stage objective for endless mode. Each base level is picked from the level spawner
 * data, and its spawners are attached to this object. Kills add score, and a cleared wave either
 * advances the stage index or ends the base level. OneBaselevelIsFinish starts each new base
 * level; it is called from OnKillStageComplete and from the ENDLESS_LEVEL_FINISH broadcast, which
 * is subscribed only while the object is enabled. Init must run first, because it sets quest and
 * allLevelSpawnerData, which everything else reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestObjective_StageForEndless : QuestObjective_Stage
{
    public QuestObjective_EndLess quest;
    private List<LevelSpawnerData> allLevelSpawnerData;
    public bool isBossLevel;
    public int baselevel;
    public int Attribute;
    public bool oneLevelFinish;
    public EndlessLevelsData levelData;

    /// <summary>
    /// These are pools of base level ids not yet played: normal levels (NormalOrHard 0) here and
    /// boss levels (NormalOrHard 1) below. Each pick removes its id, and an empty pool is rebuilt
    /// from allLevelSpawnerData.
    /// </summary>
    List<int> allLevel = new List<int>();
    List<int> bossLevel = new List<int>();
    public override void Init(int[] _questStageTargets, int[] _camRangeData, float _stageSpawnDelayTime)
    {
   
        base.Init(_questStageTargets, _camRangeData, _stageSpawnDelayTime);

        quest = BattleScene.Instance.quest.objectives as QuestObjective_EndLess;
        allLevelSpawnerData = DataManager.GetLevelSpawners(BattleScene.Instance.levelData.Id).Objects;
    }

    public override void OnKillStageComplete(int stageId)
    {
        // The camera range comes from row 0 of camRanges, with a left edge of 0 replaced by 0.01.
        // The hero's move range is that range widened by heroMoveRangeCorrrect, which is then
        // zeroed so the correction applies once.
        float ss = camRanges[0, 0];
        if (ss == 0)
        {
            ss = 0.01f;
        }
        float bb = camRanges[0, 1];
        CameraManager.Instance.CameraFollower.rangeX = new Vector2(ss, bb);

        BattleScene.Instance.hero.moveRange.xMin = ss + BattleScene.Instance.heroMoveRangeCorrrect.x;
        BattleScene.Instance.hero.moveRange.xMax = bb + BattleScene.Instance.heroMoveRangeCorrrect.y;
        BattleScene.Instance.heroMoveRangeCorrrect = new Vector2(0, 0);

        foreach (Character part in BattleScene.Instance.partner)
        {
            part.moveRange = BattleScene.Instance.hero.moveRange;
        }

        // When the battle scene has no CharacterSpawner, the next base level starts immediately.
        if (BattleScene.Instance.GetComponent<CharacterSpawner>() == null)
        {
            OneBaselevelIsFinish();
        }

        // Stage 0 opens a base level. The hero and partners switch to EndLessRun and are placed at
        // x -7.5 and -8.5, so partners stand one unit behind the hero, and the camera is reset to
        // x 0.
        if (stageId == 0)
        {
            Ceng.ShowCeng(false);

            BattleScene.Instance.hero.ChangeState(HeroState.EndLessRun);

            foreach (Character part in BattleScene.Instance.partner)
            {
                part.ChangeState(HeroState.EndLessRun);
            }

            BattleScene.Instance.hero.transform.SetX(-7.5f);
            foreach (Character part in BattleScene.Instance.partner)
            {
                part.transform.SetX(-8.5f);
            }

            CameraManager.Instance.transform.SetX(0);
        }

        // Restarts the spawn delay countdown that Update ticks down and displays.
        _stageSpawnDelayTimeTemp = stageSpawnDelayTIme;
        BattleScene.Instance.currHeroStage = stageId;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString(), OneBaselevelIsFinish);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString(), OneBaselevelIsFinish);

    }

    public override void Update()
    {
        // The countdown runs only while positive, so on its last frame the displayed value can dip
        // slightly below zero.
        if (_stageSpawnDelayTimeTemp > 0)
        {
            _stageSpawnDelayTimeTemp -= Time.deltaTime;
            BattleUIController.Instance.questInfo.SpawnDelayTimeUI(_stageSpawnDelayTimeTemp);
        }
    }

    public void OneBaselevelIsFinish()
    {
        // Living enemies for which IsOther is true are killed, and loot that is not already dying
        // is destroyed, so neither carries into the next base level.
        foreach (Character c in BattleScene.Instance.GetEnemies())
        {
            if (c.IsOther() && !c.Dying)
                c.OnDead();
        }

        foreach (Loot loot in BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Loot>())
        {
            if (!loot._dying)
                loot.MyDestroy();
        }

        quest.currStage += 1;
        levelData = DataManager.EndlessLevels.GetObject(quest.currStage);
        curStageIndex = 0;
        quest.startTime = quest.questTime;
        quest.numChangeFlag = 6;
        BattleScene.Instance.currHeroStage = 0;
        oneLevelFinish = false;

        // Stages beyond the EndlessLevels table get scales extrapolated linearly. For example,
        // stage 81 gives BaseLevelId 162, DamageScale 26.6 and LifeScale 45.56. ScoreScale uses
        // integer division: (81-76)/30 is 0, so ScoreScale is 4.
        if (levelData == null)
        {
            levelData = new EndlessLevelsData();
            levelData.BaseLevelId = quest.currStage * 2;
            levelData.DamageScale = (quest.currStage - 79) * 0.5f + 25.6f;
            levelData.LifeScale = (quest.currStage - 79) * 0.7f + 44.16f;
            levelData.ScoreScale = (quest.currStage - 76) / 30 + 4;
        }
        // The saved comma-separated attribute list, or "1,2" when nothing is saved, supplies this
        // base level's Attribute. The integer Random.Range excludes its upper bound, so every
        // index it returns is valid.
        string att = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
        if (string.IsNullOrEmpty(att))
        {
            att = "1,2";
        }
        int[] attarry = Util.GetIntArrayFromString(att, ',');
        Attribute = attarry[Random.Range(0, attarry.Length)];

        // Every fifth stage (5, 10, 15 and so on) is a boss level.
        isBossLevel =  quest.currStage % 5 == 0;

        if (isBossLevel)
        {
            // The boss pool keeps the order of the spawner data and is used from the front, so
            // boss levels come in a fixed order.
            if (bossLevel.Count == 0)
            {
                foreach (LevelSpawnerData data in allLevelSpawnerData)
                {
                    if (data.NormalOrHard == 1 && !bossLevel.Contains(data.BaseLevel))
                    {
                        bossLevel.Add(data.BaseLevel);
                    }
                }
            }

            baselevel =  bossLevel[0];
            bossLevel.Remove(baselevel);
        }
        else
        {
            if (allLevel.Count == 0)
            {
                foreach (LevelSpawnerData data in allLevelSpawnerData)
                {
                    if (data.NormalOrHard == 0 && !allLevel.Contains(data.BaseLevel))
                    {
                        allLevel.Add(data.BaseLevel);
                    }
                    // Before stage 9, a refill stops once the pool reaches 10 entries, so early
                    // stages draw only from the first ten distinct normal base levels in the data.
                    if (quest.currStage < 9 && allLevel.Count > 9)
                    {
                        break;
                    }
                }
            }
            // A random normal level is drawn and removed, so no level repeats until the pool is
            // rebuilt.
            baselevel = allLevel[Random.Range(0, allLevel.Count)];
            allLevel.Remove(baselevel);
        }


        // The base level's time limit is read from the EndlessLevels row whose id equals the base
        // level id.
        quest.oneLevelTime = DataManager.EndlessLevels.GetObject(baselevel).QuestObjectiveParam;

        Debug.Log("新的一大关：baselevel：" + baselevel + " isBossLevel:" + isBossLevel);
       

        // A CharacterSpawner is added for each row of the chosen base level and matching
        // difficulty that passes its Probability roll. For example, a row with Probability 0.3 is
        // skipped whenever Random.value exceeds 0.3.
        foreach (LevelSpawnerData data in allLevelSpawnerData)
        {
            if (isBossLevel)
            {
                if (data.NormalOrHard != 1)
                {
                    continue;
                }
            }
            else
            {
                if (data.NormalOrHard != 0)
                {
                    continue;
                }
            }
            if (Random.value > data.Probability)
                continue;

            if (baselevel == data.BaseLevel)
            {
                    CharacterSpawner spawner = gameObject.AddComponent<CharacterSpawner>();
                    spawner.parent = BattleScene.Instance.enemiesRoot;
                    spawner.data = data;
            }

        }

        // Boss levels always switch to boss music. Normal levels change music only on the stage
        // after a boss block (stage % 5 == 1), picking a random track.
        if (isBossLevel)
        {
            AudioManager.Instance.PlayMusic(AudioManager.EndlessBossFilePath, 0.5f);
        }
        else
        {
            if (quest.currStage % 5 == 1)
            {
                string path = AudioManager.EndlessBgMusicFilePath[Random.Range(0, AudioManager.EndlessBgMusicFilePath.Length)];
                AudioManager.Instance.PlayMusic(path, 0.5f);
            }
        }
    }

   

    public override void OnEvent(Character param)
    {
        if (param.IsZombie())
        {
            // A zombie adds its EndlessBassScore times levelData.ScoreScale, truncated to int. For
            // example, a base of 10 at scale 4.5 adds 45.
            quest.score += (int)((param as Zombie).data.EndlessBassScore * levelData.ScoreScale);
        }

        // allDead stays true only when no zombie is still alive.
        bool allDead = true;
        foreach (Character c in BattleScene.Instance.GetEnemies())
        {
            if (c.IsZombie() &&  !c.Dying)
            {
                allDead = false;
                break;
            }
        }
        bool hasStage1 = false;
        if (allDead)
        {

            // Spawners with MinInterval 0 count as stage spawners, and hasStage1 records whether
            // any exist. If one belongs to the current stage index, that stage still has spawning
            // left, so the wave is not over.
            foreach (CharacterSpawner spawner in BattleScene.Instance.GetComponents<CharacterSpawner>())
            {
                if (spawner.data.MinInterval != 0)
                {
                    continue;
                }
                hasStage1 = true;
                if (spawner.data.StageLevel == curStageIndex)
                {
                    allDead = false;
                    break;
                }
            }
         
            // With no stage spawners left, every remaining spawner on the battle scene is removed.
            if (!hasStage1)
            {
                foreach (CharacterSpawner spawner in BattleScene.Instance.GetComponents<CharacterSpawner>())
                {
                    Destroy(spawner);
                }
            }
        }
        if (allDead)
        {
            // ON_STAGE_COMPLETE is sent only once the index passes currHeroStage. For example,
            // with currHeroStage 0, curStageIndex moving from 0 to 1 sends 1.
            if (hasStage1)
            {
                Debug.Log("没有敌人了：生成下一阶段：StageIndex" + curStageIndex);
                curStageIndex++;
                if (BattleScene.Instance.currHeroStage < curStageIndex)
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(), BattleScene.Instance.currHeroStage + 1);
                 }
            }
            else
            {
                // With nothing alive and nothing left to spawn, the base level is marked finished
                // and SHOW_GO is broadcast.
                oneLevelFinish = true;
                Debug.Log("没有敌人了，也没有可生成的了：大关结束！");
                 Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOW_GO.ToString());
            }
        }
    }


}
