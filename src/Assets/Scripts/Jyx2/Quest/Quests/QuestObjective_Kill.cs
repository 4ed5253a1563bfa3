/*
 * Counts zombie deaths toward target, limited to the zombieId from the init parameter unless that
 * is 0, and skips one excluded original id. The final kill triggers a slow-motion zoom on the
 * victim.
 */
using UnityEngine;

public class QuestObjective_Kill : QuestObjective
{
    public int zombieId;		//僵尸ID

    public override void Init(float _target, float _targetParam)
    {
        base.Init(_target, _targetParam);
        zombieId = (int)_targetParam;
    }

    public override void OnEvent(Character param)
    {
        if (isFinished)
        {
            return;
        }
        if (!param.IsZombie())
        {
            return;
        }
        Zombie zm = param as Zombie;
        if (Util.GetOriginalID(zm.id) == 41)
        {
            //排除二代拉玛神行僵尸
            return;
        }
        if (zombieId == 0 || zm.id == this.zombieId)
        {
            counter++;
            // Once isFinished is set, later deaths are ignored.
            if (counter >= target)
            {
                CameraManager.Instance.SlowAndZoomIn(0.2f, zm.transform.position, 1.5f, 3f, 2f);
                isFinished = true;
                return;
            }
        }
    }
}
