/*
 * Gold-run objective built on the TJL objective, converting damage to a logistics boss into score
 * and score into gold. LootCorrection runs per hit: it picks a loot prefab and drop count from the
 * boss's remaining life and the hit size, then passes the damage to CountScore. GoldByScore turns
 * the capped score into the reward. InitDmageLootObj has to run first, because LootCorrection
 * reads the prefabs it stores in lootDamage.
 */
using UnityEngine;

public class QuestObjective_Gold : QuestObjective_TJL
{
    public float scoreCount;
    public float target_bossLifeMax;            //boss满血的血量
    public int bossLifeStage = 1;                //1 2 3 boss的阶段
    float damageToScoreScale = 0.16f;   //伤害得分比例
    float damageToScoreScale_Final = 0.333333f;     //最后阶段伤害转换比例
    float scoreToGoldScale = 0.04f;             //得分转化金币比例
    GameObject[] lootDamage = new GameObject[4];

    protected override void Start()
    {
        base.Start();
        bossLifeStage = 1;
        scoreCount = 0;
    }

    public override void Init(float _target, float _targetParam)
    {
        base.Init(_target, _targetParam);
        // Difficulty comes from the last two digits of the level id, e.g. id 10203 gives 3. Values
        // other than 1, 2 or 3 keep the field defaults, which match level 1.
        InitRuleScale(BattleScene.Instance.levelData.Id % 1000 % 100);
    }

    void InitRuleScale(int hardLevel)
    {
        if (hardLevel == 1)
        {
            damageToScoreScale = 0.16f;
            damageToScoreScale_Final = 0.333333f;
            scoreToGoldScale = 0.04f;
        }
        else if (hardLevel == 2)
        {
            damageToScoreScale = 0.1f;
            damageToScoreScale_Final = 0.333333f;
            scoreToGoldScale = 0.04f;

        }
        else if (hardLevel == 3)
        {
            damageToScoreScale = 0.05f;
            damageToScoreScale_Final = 0.333333f;
            scoreToGoldScale = 0.04f;
        }
    }

    public void InitDmageLootObj()
    {
        int[] goldLevel = new int[4] { 1, 2, 3, 4 };
        for (int i = 0; i < goldLevel.Length; i++)
        {
            // Loads Gold1 to Gold4 through the pool and zeroes each prefab's value.
            string path = "Prefab/Loot/Gold" + goldLevel[i];
            GameObject lootP = PoolManager.Instance.InitResource(path)._prefab;
            lootDamage[i] = lootP;
            Loot gold = lootP.GetComponent<Loot>();
            gold.Init(PoolManager.Instance._resourcePool[path]);
            gold.value = 0;
            gold.resourcePath = path;
        }
    }

    /// <summary>
    /// 与boss造成伤害
    /// </summary>
    /// <param name="damage">对boss伤害</param>
    public void LootCorrection(Soldier_Logistics questTarget, float damage = 0)
    {
        // Damage multiplier by boss stage: stage 1 uses 1.6, stage 2 uses 0.6 and stage 3 uses
        // 0.4.
        float[] goldScale = new float[3]{ 1.6f, 0.6f, 0.4f };   //随机掉落金币系数

        LevelData levelData = BattleScene.Instance.levelData;
        float scoreLife = levelData.ScoreLife;   //比例得分需要的伤血量
        float bossLifePer = questTarget.life / questTarget.lifeMax;//1阶段从100%-66%，2阶段从66%到33%，3阶段33%~0%
        int lootIndex = 0;
        //更新boss血量阶段，掉落不同量的金币
        if (bossLifePer > 0.6666667f)
        {
            bossLifeStage = 1;
            lootIndex = 0;
        }
        else if (bossLifePer <= 0.6666667f && bossLifePer > 0.33333334f)
        {
            bossLifeStage = 2;
            lootIndex = 1;
        }
        else
        {
            bossLifeStage = 3;
            lootIndex = 1;
        }
        
        // Tier choice: stage 1 uses prefab 0 and later stages prefab 1. The final-stage flag
        // forces 2, and a hit larger than ScoreLife moves one tier up, so the index stays within 0
        // to 3. For example, a boss at 50% life hit for more than ScoreLife uses index 2.
        if (questTarget.goldLevel_FinalStage)
        {
            lootIndex = 2;
        }
        if (damage > scoreLife)
        {
            lootIndex++;
        }

        questTarget.damageScale = goldScale[Mathf.Clamp(bossLifeStage - 1, 0, 2)];
        questTarget._damageLoot.lootObj = lootDamage[lootIndex];
        questTarget._damageLoot.lootCount = bossLifeStage;
        questTarget._damageLoot.lootValue = 0;

        CountScore(damage);
    }
    /// <summary>
    /// 通过伤害计算得分
    /// </summary>
    /// <param name="damage">伤害值</param>
    public void CountScore(float damage)
    {
        float count = damageToScoreScale;
        // Score grows at damageToScoreScale until it reaches bossLifeMax times that rate, then at
        // the final rate. At level 1 with bossLifeMax 1000, the switch comes at 160 points.
        if (scoreCount >= target_bossLifeMax * damageToScoreScale)
        {
            count = damageToScoreScale_Final;
        }
        scoreCount += damage * count;

        BattleUIController.Instance.scoreCount.ShowScore((int)scoreCount);
    }

    /// <summary>
    /// 通过得分换算金币奖励
    /// </summary>
    public int GoldByScore()
    {
        int goldCount = 0;
        // The cap is the first-rate score plus a third of it: 160 plus about 53.3 gives about
        // 213.3 at level 1 with bossLifeMax 1000. Reaching the cap sets stage 5.
        float finalValue = target_bossLifeMax * damageToScoreScale + target_bossLifeMax * damageToScoreScale * damageToScoreScale_Final;
        float currScoreCount = Mathf.Clamp(scoreCount, 0, finalValue);
        if (currScoreCount == finalValue)
        {
            bossLifeStage = 5;
        }
        goldCount = (int)(currScoreCount * scoreToGoldScale);
        // Rounds up to the next multiple of 10 and adds 10 even to an exact multiple: 123 becomes
        // 130, and 120 also becomes 130.
        goldCount = goldCount - goldCount % 10 + 10;
        return goldCount;
    }
}
