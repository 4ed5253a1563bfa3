/*
 * Fire button with a lock: while it is locked, presses are ignored. Otherwise a press is forwarded
 * to the hero's melee attack state whenever that is the current state.
 */
using UnityEngine;

public class DaoButton : FireButton
{
    public bool lockFlag=false;
    public GameObject lockMask;
    public GameObject lightRoot;
    public bool _isButtonDowns=false;

    public override void Press()
    {
        if (lockFlag)
        {
            return;
        }
        
        base.Press();
        _isButtonDowns = true;
        // The held flag is set even after the level completes; only the melee forwarding is
        // skipped.
        if (BattleScene.Instance.isComplete)
        {
            return;
        }
        if (BattleScene.Instance.hero.currState is HeroMeleeAttackState)
        {
            (BattleScene.Instance.hero.currState as HeroMeleeAttackState).OnDaoButtonPress();
        }
    }

    public override void Release()
    {
        base.Release();
        _isButtonDowns = false;
    }

    public void SetLock(bool lockFlag)
    {
        // Without a lock mask, the lock state is left unchanged.
        if (lockMask == null)
        {
            return;
        }
        this.lockFlag = lockFlag;
        lockMask.SetActive(lockFlag);
    }
}
