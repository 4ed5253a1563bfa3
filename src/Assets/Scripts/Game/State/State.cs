/*
 * Base state component for characters. Init binds the state to its owner and its data. Enter
 * resets the timers and rolls each trigger's delay. Execute adds frame time and checks triggers
 * once the data's StateTime has passed, while Update separately adds cooldown time. CheckTrigger
 * walks triggerDatas in order and takes the first one that fires. A zombie picks its target state
 * by probability and may drop one-shot triggers; a hero changes state only if the target state's
 * cooldown has run out. Exit records this state's id on the character.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class State : MonoBehaviour
{
    public Character c;
    #region 只读
    public int stateID;
    public string stateName;
    public float stateTime;
	protected float _coolDown;
	/// <summary>
	/// Becomes true once the cooldown time added since Enter reaches _coolDown; with _coolDown 2 it
	/// turns true after two seconds of Update calls.
	/// </summary>
	public bool coolDownFlag {
		get {
			return _coolDownTemp >= _coolDown;
		}
	}
    private float _coolDownTemp = 0;
    public StateData stateData;
    #endregion
    public List<StateTriggerData> triggerDatas = new List<StateTriggerData>();

    public virtual void Init(StateData _stateData,Character _source)
    {
        c = _source;
        stateID = _stateData.Id;
        stateName = _stateData.StateName;
        stateData = _stateData;
    }
    public virtual void Enter()
    {
        _coolDownTemp = 0;
        stateTime = 0;
        foreach (StateTriggerData triggerData in triggerDatas)
        {
            // Every Enter rolls a new delay between the trigger's min and max, so repeated entries
            // into this state can fire at different times.
            triggerData.DelayTime = Random.Range(triggerData.DelayTimeMin, triggerData.DelayTimeMax);
        }
        
    }
    public virtual void Execute()
    {
        stateTime += Time.deltaTime;
        // Until the configured StateTime has elapsed, Execute only adds time and never checks
        // transitions.
        if (stateTime >= stateData.StateTime)
        {
            CheckTrigger();
        }
    }
    public virtual void Update()
    {
		_coolDownTemp += Time.deltaTime;
    }

    /// <summary>
    /// 检测转换
    /// </summary>
    public virtual bool CheckTrigger()
    {
        bool bTrigger = false;
        for (int i = 0; i < triggerDatas.Count; ++i)
        {
            StateTriggerData triggerData = triggerDatas[i];
            if (c is Zombie)
            {
                bTrigger = StateChangeTriggerForZombie.StateTriggerForZombie(triggerData, c as Zombie, stateTime);
                if (bTrigger)
                {
                    int[] ids = Util.GetIntArrayFromString(triggerData.ToStateId);
                    float[] probablity = Util.GetFloatArrayFromString(triggerData.Probability);
                    // Only zombies choose among several target ids, weighted by the matching
                    // Probability list.
                    int stateId = StateChangeTriggerForZombie.StateTriggerForZombie_Probability(ids, probablity);
                    c.ChangeState(stateId);
                    if (triggerData.TriggerOnce == 1)
                    {
                        StateChangeTriggerForZombie.TriggerOnce_RemoveTriggerData(triggerData, c as Zombie);
                    }
                    return true;
                }
            }
            else if (c is Hero)
            {
                bTrigger = StateChangeTriggerForHero.StateTriggerForHero(triggerData, c as Hero, stateTime);
                if (bTrigger)
                {
                    int[] ids = Util.GetIntArrayFromString(triggerData.ToStateId);
                    // Searches the character's states from the last index down for ids[0] only. A
                    // target still on cooldown cancels this trigger, but the loop goes on to the
                    // next trigger.
                    for (int j = c.allState.Length - 1; j >= 0; j--)
                    {
                        State state = c.allState[j];
                        if (state.stateID == ids[0])
                        {
                            if (state.coolDownFlag)
                            {
                                c.ChangeState(ids[0]);
                                return true;
                            }
                            else
                            {
                                bTrigger = false;
                            }
                            break;
                        }
                    }
                }
            }
        }
        // Holds the last evaluated trigger's result; it is false when triggerDatas is empty or
        // nothing fired.
        return bTrigger;
    }

    /// <summary>
    /// 在State的动画前半段结束开始动画后半段时触发的函数
    /// </summary>
    public virtual void OnStateCast()
    { }

    /// <summary>
    /// 在State的动画结束时触发的函数
    /// </summary>
    public virtual void OnFinishStateCast()
    {
        // Once the animation ends, transitions are checked at once, without waiting for StateTime.
        CheckTrigger();
    }

    public virtual void Exit()
    {
        c.lastStateId = stateID;
    }
}
