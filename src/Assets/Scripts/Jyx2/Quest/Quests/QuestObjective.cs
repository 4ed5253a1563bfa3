/*
 * Base for battle quest goals. Init stores the goal and a parameter. Update copies the battle's
 * play time into questTime until isFinished is set. While the component is enabled, it listens for
 * character-death broadcasts and passes them to OnEvent, which subclasses override to advance
 * counter.
 */
using UnityEngine;

public abstract class QuestObjective : MonoBehaviour
{
    public float target;                    //任务目标
    public float counter;                   //进度计数器
    public float targetParam;               //目标参数
    public float questTime;                 //进行时间
    public bool isFinished;

    public bool isFailed;                   //是否失败

    public virtual void Init(float _target, float _targetParam)
    {
        target = _target;
        targetParam = _targetParam;
    }

    public virtual string GetStatusText()
    {
        // Shows the remaining count, floored at zero: target 10 with counter 12 shows "0".
        return Mathf.Max(0, (int)(target - counter)).ToString();
    }

    public virtual string GetQuestTime()
    {
        return Util.ToTimeMinutes((int)questTime, false);
    }

    public virtual void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnEvent);
    }

    public virtual void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnEvent);
    }

    protected virtual void Update()
    {
        if (isFinished)
        {
            return;
        }
        questTime = BattleScene.Instance.PlayTime;
    }
    public virtual void OnEvent(Character param)
    {

    }
}
