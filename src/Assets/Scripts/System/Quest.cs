/*
 * Watches one quest objective, which defaults to a component on the same object. On the first
 * frame the objective reports finished, the quest marks itself finished and broadcasts the quest
 * finish message.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class Quest : MonoBehaviour {

    public QuestObjective objectives;
    public QuestObjective_Stage objectives_stage;
    public bool isFinished;

    // 结束事件
    public List<EventDelegate> onFinish = new List<EventDelegate>();
    void Start()
    {
        if (objectives == null)
            objectives = GetComponent<QuestObjective>();
    }
    void Update()
    {
        if (isFinished) return;
        // isFinished latches, so the broadcast happens only once.
        if (!objectives.isFinished) return;
        isFinished = true;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.QUEST_FINISH.ToString());
    }

}
