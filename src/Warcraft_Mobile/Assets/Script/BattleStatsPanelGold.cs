/*
 * Shows the world-boss gold result on top of the win panel's fields. Show works out the gold
 * reward from the boss stage score, caps it at the level's maximum, stores the best result per
 * level, adds the gold and logs the result. PanelDownFinish then starts AnimResultUI, which counts
 * the score down and the gold up in three timed phases and finally hands control back to the stats
 * controller through ShowTouch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelGold : BattleStatsPanelWin
{
    public UISlider _uislider;
    private int goldscore;
    private int gold;
    private int finalGold;
    private int maxGold;

    /// <summary>
    /// Indexed by score 0 to 2 to pick which score icon child to activate.
    /// </summary>
    static string[] SCORE_NAMES = new string[] { "B", "A", "S" };

    /// <summary>
    /// Overridden with an empty body, so the base class's OnEnable logic does not run for this
    /// panel.
    /// </summary>
    public override void OnEnable()
    {
       
    }

    public void Show(int _score)
    {
        score = _score;
        scoreIcons.SetChildActive(string.Empty);
        _uislider.gameObject.SetActive(false);
        
        levelData = BattleScene.Instance.levelData;
        if (levelData.Type == (int)Level_Type.Level_TJL)
        {
            // Digit extraction; for example, level id 2305 gives 2305 % 1000 = 305, then 305 / 100
            // = 3. The type's count is changed by -1 and its cooldown start is saved in seconds
            // (milliseconds divided by 1000).
            int TjlType = levelData.Id % 1000 / 100;
            GameRunningData.SaveTJLTypeCountData(TjlType, -1);
            GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString() + TjlType, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000);
        }
        
        LevelRewardData tempLevelData = null;
        tempLevelData = null;

        // Takes the first reward row whose LevelId matches. Without one, Show returns before any
        // gold is granted or saved.
        foreach (var item in DataManager.LevelRewads.Objects)
        {
            if (item.LevelId == levelData.Id)
            {
                tempLevelData = item;
                break;
            }
        }

        if (tempLevelData == null)
        {
            Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
            return;
        }

        if (!(BattleScene.Instance.quest.objectives is QuestObjective_Gold))
        {
            Debug.LogError("This level is not gold level,get the wrong BattlestatsPanel!!");
            return;
        }

        maxGold = tempLevelData.Gold;
        this.baseRewardGold = tempLevelData.LootGoldAmount;
        QuestObjective_Gold goldObject = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
        goldscore = (int)goldObject.scoreCount;
        gold = goldObject.GoldByScore();

        // Score 0 pays the quest gold plus the base reward. Score 1 adds half the quest gold,
        // truncated. Score 2 and any higher value pay double the quest gold. For example, gold
        // 100, base 50 and score 1 give 50 + 100 + 50 = 200.
        switch (score)
        {
            case 0:
                finalGold = gold + baseRewardGold;
                break;
            case 1:
                finalGold = (int)(gold * 0.5f) + gold + baseRewardGold;
                break;
            case 2:
                finalGold = gold * 2 + baseRewardGold;
                break;
            default:
                finalGold = gold * 2 + baseRewardGold;
                break;
        }
        // Caps the reward to the range 0 to the row's Gold; for example, 200 with a cap of 180
        // becomes 180.
        finalGold = (int)Mathf.Clamp((float)finalGold, 0, (float)tempLevelData.Gold);


        var tempDic = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString());
        if (tempDic == null)
        {
            tempDic = new Dictionary<int, int>();
        }

        int tempValue = 0;
        // Keeps the best reward per level id. The old entry is removed before Add, because Add
        // throws on a duplicate key.
        if (tempDic.TryGetValue(levelData.Id, out tempValue))
        {
            if (tempValue <= finalGold)
            {
                tempValue = finalGold;
            }
            tempDic.Remove(levelData.Id);
        }
        else
        {
            tempValue = finalGold;
        }

        tempDic.Add(levelData.Id, tempValue);
        GameRunningData.Save(Pref_Key.GoldLevel_Record.ToString(), tempDic);
    

        GameRunningData.Instance.GoldSize += finalGold;
        GameRunningData.Save();

        MedalControler.RefreshLevelCountDailyTask(levelData);

        CollectInfoManager.LevelComplete(new string[1] { levelData.Id.ToString() });

        CollectInfoManager.WorldBossGetGold(levelData.Id.ToString(), goldObject.bossLifeStage);

        scoreTarget2.text = maxGold.ToString();
    }



    public override void PanelDownFinish()
    {
        StartCoroutine(AnimResultUI());
    }

    /// <summary>
    /// Each counting loop runs 30 steps 0.03 s apart and adds a fixed share per step. Labels cast
    /// the float to int, so the final values are set exactly after each phase.
    /// </summary>
    protected override IEnumerator AnimResultUI()
    {
        //开始显示战绩结果

        scoreTarget1.text = goldscore.ToString();
        coinLabel.text = "0";

        scoreTarget3.text = "0";

        yield return new WaitForSeconds(0.8f);
        _uislider.gameObject.SetActive(true);
        //战绩分数增加动画
        int showNum = 30;
        float Show_GoldScore = goldscore;
        float Show_Gold = 0;
        // Negative step: over 30 steps the score counts down to about zero while the shown gold
        // counts up to the quest gold.
        float GoldScoreRatio = -goldscore / (float)showNum;
        float FinalGoldRatio = gold / (float)showNum;

        while (showNum > 0)
        {
            Show_GoldScore += GoldScoreRatio;
            Show_Gold += FinalGoldRatio;

            scoreTarget1.text = (int)(Show_GoldScore) + string.Empty;
            coinLabel.text = (int)(Show_Gold) + string.Empty;

            scoreTarget3.text = (int)(Show_Gold) + string.Empty;
            _uislider.value = Show_Gold / (float)maxGold;
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0);
            yield return new WaitForSeconds(0.03f);
        }
        scoreTarget1.text = "0";
        yield return new WaitForSeconds(0.8f);

        scoreIcons.SetChildActive(SCORE_NAMES[score]);

        yield return new WaitForSeconds(1f);

        // The bonus phase runs only when the capped reward is above gold plus base. For example,
        // finalGold 180, gold 100 and base 50 add 30 over 30 steps, and the display snaps to 130.
        if (finalGold > gold + baseRewardGold)
        {
            showNum = 30;
            FinalGoldRatio = (finalGold - gold - baseRewardGold) / (float)showNum;
            while (showNum > 0)
            {
                Show_GoldScore += GoldScoreRatio;
                Show_Gold += FinalGoldRatio;

                coinLabel.text = (int)(Show_Gold) + string.Empty;
                scoreTarget3.text = (int)(Show_Gold) + string.Empty;
                _uislider.value = Show_Gold / (float)maxGold;
                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0);
                yield return new WaitForSeconds(0.03f);
            }
        }

        coinLabel.text = (finalGold - baseRewardGold).ToString();
        scoreTarget3.text = (finalGold - baseRewardGold).ToString();
        _uislider.value = (finalGold - baseRewardGold) / (float)maxGold;

        yield return new WaitForSeconds(1f);

        // The last phase adds the base reward; in the example above, 50 over 30 steps takes the
        // display from 130 to 180.
        showNum = 30;
        FinalGoldRatio = baseRewardGold / (float)showNum;
        while (showNum > 0)
        {
            Show_Gold += FinalGoldRatio;

            coinLabel.text = (int)(Show_Gold) + string.Empty;
            scoreTarget3.text = (int)(Show_Gold) + string.Empty;
            _uislider.value = Show_Gold / (float)maxGold;
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0);
            yield return new WaitForSeconds(0.03f);
        }

        coinLabel.text = finalGold.ToString();
        scoreTarget3.text = finalGold.ToString();
        _uislider.value = finalGold / (float)maxGold;

        yield return new WaitForSeconds(1f);
       (HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
    }
}
