/*
 * Escape objective. counter holds the hero's furthest x position, target is the finish x, and
 * targetParam is the time limit in seconds. Update advances progress every frame and sets
 * isFinished on reaching target, while the time texts and ChangeTimeUI count down from
 * targetParam.
 */
using UnityEngine;

public class QuestObjective_Escape : QuestObjective
{
    public int numChangeFlag = 6;

    protected override void Update()
    {
        if (isFinished)
        {
            return;
        }
        questTime = BattleScene.Instance.PlayTime;
        // Clamps the time to the limit so the remaining time never drops below zero.
        if (questTime > targetParam)
        {
            questTime = targetParam;
        }
        // counter only moves forward, so walking back keeps the best progress; negative positions
        // count as 0.
        if (BattleScene.Instance.hero.transform.position.x > counter)
        {
            counter = BattleScene.Instance.hero.transform.position.x;
        }
        if (counter < 0)
        {
            counter = 0;
        }
        // Within 10 units of the goal, a plane is shown 1.5 past the target; with target 100 it
        // appears at 101.5 once counter reaches 90.
        if (counter >= (target - 10.0f))
        {
            BattleScene.Instance.ShowPlane(target + 1.5f, true);
        }
        isFinished = counter >= target;
    }

    public override string GetStatusText()
    {
        return Mathf.Max(0, (int)(targetParam - questTime)).ToString(); ;
    }

    public override string GetQuestTime()
    {
        int time = Mathf.Max(0, (int)(targetParam - questTime));
        return Util.ToTimeMinutes(time, false);
    }

    public Color ChangeTimeUI()
    {
        int timeDown = (int)(targetParam - questTime);
        if (timeDown < 0)
        {
            return Color.red;
        }
        else if (timeDown < 11)
        {
            // Same countdown as the endless objective: each second from 5 to 1 plays the tip tween
            // once, and 0 opens the gas.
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
