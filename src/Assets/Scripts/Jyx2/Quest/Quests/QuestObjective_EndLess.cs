/*
 * Endless-mode objective. The status is a fixed label, the time counts down within the current
 * wave from startTime, and ChangeTimeUI colors the timer and fires effects in the last seconds.
 */
using UnityEngine;

public class QuestObjective_EndLess : QuestObjective
{
    public int currStage;                   //当前波数
    public int score;                       //得分
    public float startTime;                   //上一波次开始时间
    public float oneLevelTime = 30;             //每波时间
    public int numChangeFlag = 6;


     
    public override string GetStatusText()
    {
        return GlobalText.EndLess;
    }

    protected override void Update()
    {
        // Skips the isFinished check, so the time keeps following the battle clock.
        questTime = BattleScene.Instance.PlayTime;
    }

    public override string GetQuestTime()
    {
        // Gives the seconds left in the wave: with oneLevelTime 30, startTime 60 and questTime 75,
        // it shows 15.
        return Mathf.Max(0, (int)(oneLevelTime - questTime + startTime)).ToString();
    }

    public Color ChangeTimeUI()
    {
        int timeDown = (int)(oneLevelTime - questTime + startTime);
        if (timeDown < 0)
        {
            return Color.red;
        }
        else if (timeDown < 11)
        {
            // numChangeFlag starts at 6 and is only lowered here, so each second from 5 to 1 plays
            // the tip tween once, and 0 opens the poison gas.
            if (numChangeFlag > timeDown)
            {
                numChangeFlag = timeDown;
                if (timeDown == 0)
                {
                    Trap_PoisonGas.OpenGas();
                }
                else
                {
                    BattleUIController.Instance.questInfo.timeTipTween.GetComponent<UILabel>().text = timeDown.ToString();
                    BattleUIController.Instance.questInfo.timeTipTween.Play((int)TweenPlayCode.Applicative);
                }
            }
            return Color.red;
        }
        else
        {
            return Color.white;
        }
    }
}
