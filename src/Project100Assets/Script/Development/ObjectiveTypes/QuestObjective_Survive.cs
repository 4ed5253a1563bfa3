/*
 * Tracks a survive goal. Progress follows the stage objective's current index and finishes with
 * it, but a targetParamCount above targetParam (5) fails the goal first.
 */
using UnityEngine;

public class QuestObjective_Survive : QuestObjective  {
    public int targetParamCount;
    // Use this for initialization
    protected virtual void Start () {
        targetParam = 5;
    }

    protected override void Update()
    {
        base.Update();

        if (isFailed)
            return;
        // Failure is checked before finishing and stops all later updates; a count of 6 against 5
        // fails, and GetShieldLeftText then shows 0.
        if (targetParamCount > targetParam)
        {
            isFailed = true;
            return;
        }

        if (isFinished)
            return;
        counter = BattleScene.Instance.quest.objectives_stage.curStageIndex;
        if (BattleScene.Instance.quest.objectives_stage.isFinished)
		{
            isFinished = true;
            counter = target;
        }
    }

    public override string GetStatusText()
    {
        return Mathf.Max(0, (int)counter).ToString();
    }

    public string GetShieldLeftText()
    {
        return Mathf.Max(0, (int)targetParam - targetParamCount).ToString();
    }
}
