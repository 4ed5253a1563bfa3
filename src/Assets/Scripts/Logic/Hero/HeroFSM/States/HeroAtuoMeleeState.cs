/*
 * Automatic melee combo. It faces the target and advances styles on every first swing without
 * button input. At each combo end it restarts with shootTrigger instead of leaving, and it ignores
 * Dao presses.
 */
using UnityEngine;

public class HeroAtuoMeleeState : HeroMeleeAttackState
{
    /// <summary>
    /// h must be set and ChangeToDao(true) called before base.Enter plays the standby animation for
    /// the current weapon.
    /// </summary>
    public override void Enter()
    {
        h = (Hero)c;
        h.ChangeToDao(true);
        base.Enter();
    }

    public override void Execute()
    {
        if (h.target != null &&
            !h.target.Dying &&
            h.target.gameObject.activeSelf)
        {
            Vector3 deltaPos = h.target.transform.position - h.transform.position;
            deltaPos.z = 0;
            // Facing stays as it is within 0.15 on X, so a target almost directly above or below
            // does not flip the hero.
            if (Mathf.Abs(deltaPos.x) > 0.15f)
                h.UpdateFlipping(deltaPos);
        }
        base.Execute();

       

    }

    public override void StateChange(int state)
    {
        currState = state;
       
        switch (currState % 10)
        {
            
            case 0://普通状态
                if (state == 10)
                {
                    styles = 1;
                }
                break;
            case 1://近战1
                styles++;


                break;
            case 2://近战2
                break;
            case 3://近战结束
                styles = 0;

                c.animator.SetTrigger("shootTrigger");
                break;
        }
    }

    /// <summary>
    /// Triggers are held until StateChange has moved currState off 0.
    /// </summary>
    public override bool CheckTrigger()
    {
        if (currState >= 1) return base.CheckTrigger();
        return false;
    }

    public override void OnDaoButtonPress()
    {
    }
}
