/*
 * Ends a battle: Show scores the run, records play time and the result, then activates and starts
 * exactly one of three panels (gold, win or lose). Animation callbacks come back through
 * PanelDownFinish and PanelScoreIconsDown and are routed to the same panel. Continue is ignored
 * until ShowOver is set, either by ShowTouch, by a zero time scale, or after a 7 second cooldown,
 * and then it opens the next screen.
 */
using UnityEngine;

public class BattleStatsPanelController : BaseWin
{
    public Character hero;
    public BattleStatsPanelWin _battleStatsPanelWin;
    public BattleStatsPanelLose _battleStatsPanelLose;
    public BattleStatsPanelGold _battleStatsPanelGold;

    public GameObject TouchText;

    float ShowOverCoolDown;

    bool ShowOver;

    bool result;
    bool isGoldLevel;
    int score;
    bool[] scores = new bool[3];

    /// <summary>
    /// On gold levels the score is the boss life stage minus 1; for example, stage 3 gives score 2.
    /// On other levels three flags are set: the first is always true, the second depends on
    /// remaining survival count or hero life ratio against ScoreLife, and the third depends on time
    /// against ScoreCombo.
    /// </summary>
    public void Show()
    {
        isGoldLevel = BattleScene.Instance.quest.objectives is QuestObjective_Gold;
        hero = BattleScene.Instance.GetHero();
        ShowOverCoolDown = 7.0f;
        ShowOver = false;
        this.gameObject.SetActive(true);
        TouchText.SetActive(false);
        #region 计算得分
        LevelData mLevelData = BattleScene.Instance.levelData;

        score = 0;

        if (isGoldLevel)
        {
            QuestObjective_Gold goldObject = (QuestObjective_Gold)BattleScene.Instance.quest.objectives ;
            score = goldObject.bossLifeStage - 1;
        }
        else
        {
            scores[0] = true;
            if (BattleScene.Instance.quest.objectives is QuestObjective_Survive)
            {
                var tempQuest1 = BattleScene.Instance.quest.objectives as QuestObjective_Survive;
                if (tempQuest1.targetParam - tempQuest1.targetParamCount >= mLevelData.ScoreLife)
                {
                    scores[1] = true;
                }
            }
            else if (hero.life / hero.lifeMax >= mLevelData.ScoreLife)
            {
                scores[1] = true;
            }

            if (BattleScene.Instance.quest.objectives is QuestObjective_Escape)
            {
                QuestObjective_Escape tempQuest = BattleScene.Instance.quest.objectives as QuestObjective_Escape;
                // Escape quests award the third flag when the time left (targetParam minus
                // questTime) is at least ScoreCombo. All other quests award it when the elapsed
                // questTime is at most ScoreCombo.
                if (tempQuest.targetParam - tempQuest.questTime >= mLevelData.ScoreCombo)
                {
                    scores[2] = true;
                }
            }
            else if (BattleScene.Instance.quest.objectives.questTime <= mLevelData.ScoreCombo)
            {
                scores[2] = true;
            }
        }

        GameRunningData.Instance.AchievementPlayTime += BattleScene.Instance.PlayTime;

        // A win needs both a finished quest and a living hero. The result is saved for later
        // screens.
        result = BattleScene.Instance.quest.isFinished && hero.life > 0;
        GameRunningData.Instance.LastResult = result;
        #endregion
        // Gold levels always use the gold panel, whatever the result. Win and lose panels cover
        // the other levels.
        _battleStatsPanelWin.gameObject.SetActive(result && (!isGoldLevel));
        _battleStatsPanelLose.gameObject.SetActive((!result) && (!isGoldLevel));
        _battleStatsPanelGold.gameObject.SetActive(isGoldLevel);

        if (isGoldLevel)
        {
            AudioManager.PlaySound(AudioManager.GameWinFilePath);
            _battleStatsPanelGold.Show(score);
        }
        else if (result)
        {
            AudioManager.PlaySound(AudioManager.GameWinFilePath);
            _battleStatsPanelWin.Show(scores);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.GameLoseFilePath);
            _battleStatsPanelLose.Show();
        }
    }

    public void PanelDownFinish()
    {
        if (isGoldLevel)
        {
            _battleStatsPanelGold.PanelDownFinish();
        }
        else if (result)
        {
            _battleStatsPanelWin.PanelDownFinish();
        }
        else
        {
            ShowTouch();
        }
    }

    public void PanelScoreIconsDown()
    {
        if (isGoldLevel)
        {
            _battleStatsPanelGold.PanelScoreIconsDown();
        }
        else if (result)
        {
            _battleStatsPanelWin.PanelScoreIconsDown();
        }
    }


    /// <summary>
    /// Either condition releases the continue gate: a zero time scale, or 7 seconds counted down by
    /// deltaTime.
    /// </summary>
    void Update()
    {
        ShowOverCoolDown -= Time.deltaTime;
        if (TimeManager.GetTimeScale() == 0 || ShowOverCoolDown < 0)
        {
            ShowOver = true;
        }
    }


    public void OnClickContinue()
    {
        if (ShowOver)
        {
            // Level ids above 3 go to the upgrade screen. Lower ids load the main menu for
            // negative level numbers and the level scene otherwise.
            if (GameRunningData.Instance.LevelId > 3)
            {
                HudManager.Instance.OpenHud(HudType.BattleOverUpgrade ,false, HudType.None, true);
            }
            else
            {
                if (GameRunningData.Instance.CurrLevel < 0)
                {
                    (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.MainMenu);
                }
                else
                {
                    (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
                }
            }
        }
    }

    /// <summary>
    /// Called when a result animation ends. It shows the touch prompt, enables continue and freezes
    /// the time scale.
    /// </summary>
    public void ShowTouch()
    {
        TouchText.SetActive(true);
        ShowOver = true;
        TimeManager.SetTimeScale(0.0f);
    }
}
