/*
 * Counts down timeCount seconds of BattleScene.PlayTime; when time runs out, the quest and the
 * battle are marked complete. The status and time texts show the whole seconds left.
 */
using UnityEngine;

public class QuestObjective_TJL : QuestObjective_Boss
{
    public float timeCount = 40f;

    private int numChangeFlag = 6;

    // Use this for initialization
	protected virtual void Start () {
        questTime = 0;
	}
	
	// Update is called once per frame
	protected override void Update () {

		if (questTime < timeCount)
		{
			questTime = BattleScene.Instance.PlayTime;
			if(questTime >= timeCount)
			{
				questTime = timeCount;
				isFinished = true;
                BattleScene.Instance.isComplete = true;
			}
		}
	}

    public override string GetStatusText()
    {

        // Example: questTime 12.7 leaves 27.
        int value = Mathf.Max(0, (int)(timeCount - questTime));
        return value.ToString();
    }

    public override string GetQuestTime() {
        int value = Mathf.Max(0, (int)(timeCount - questTime));
        return Util.ToTimeMinutes(value);
    }

    public Color ChangeTimeUI()
    {
        int value = (int)(timeCount - questTime);
        // Below 11 seconds the color turns red; numChangeFlag starts at 6, so the tip shows and
        // plays once for each second from 5 down to 0.
        if (value < 11)
        {
			if(numChangeFlag > value)
			{
				numChangeFlag = value;
				BattleUIController.Instance.questInfo.timeTipTween.GetComponent<UILabel>().text = value.ToString();
				BattleUIController.Instance.questInfo.timeTipTween.Play (4);
			}
            return Color.red;
        }
        else
            return Color.white;
    }
}
