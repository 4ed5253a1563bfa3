/*
 * Keeps the hero at a working X distance from its target while the target is alive and active.
 * Param1 is the distance inside which X movement stops. The optional Param2 is a closer distance
 * inside which the hero backs away. Movement follows the normalized offset at ActualMoveSpeed, and
 * base.Execute runs every frame, even with no target.
 */
using UnityEngine;
using System.Globalization;

public class HeroAutoTargetState : State
{
    private Hero h;
    public float moveXLimit;
    public float moveXLimitMin;
    public override void Enter()
    {
        base.Enter();
        h = c as Hero;
        moveXLimit = float.Parse(stateData.Param1, CultureInfo.InvariantCulture);
        if (string.IsNullOrEmpty(stateData.Param2))
        {
            moveXLimitMin = 0;
        }
        else
        {
            moveXLimitMin = float.Parse(stateData.Param2, CultureInfo.InvariantCulture);
        }
       
        h.heroState = HeroState.Other;//解决动画偶尔不满足条件问题
        h.animator.SetBool("shooting", false);
        

    }

    public override void Execute()
    {
        if (h.target != null &&
            !h.target.Dying &&
            h.target.gameObject.activeSelf)
        {
            Vector3 targetPos = h.target.transform.position;
            // A target in BreakState is aimed at using its FlyStartPosY instead of its current Y.
            if (h.target.currState is BreakState)
            {
                targetPos.y = h.target.FlyStartPosY;
            }
            Vector3 deltaPos = targetPos - h.transform.position;
            deltaPos.z = 0;
            // Facing is updated only when moveSpeed is not negative.
            if(c.moveSpeed>=0)
                c.UpdateFlipping(deltaPos);

            // With moveXLimitMin 1 and moveXLimit 3, a gap of 0.5 is mirrored so the hero steps
            // away, a gap of 2 zeroes X so only Y is closed, and a gap of 4 moves toward the
            // target. A zero offset normalizes to zero, so the hero stays put.
            if (Mathf.Abs(deltaPos.x) < moveXLimitMin)
            {
                deltaPos.x = -deltaPos.x;
            }
            else if (Mathf.Abs(deltaPos.x) < moveXLimit)
            {
                deltaPos.x = 0;
            }

            if (h.ActualMoveSpeed > 0)
            {
                h.transform.position += deltaPos.normalized * h.ActualMoveSpeed * Time.deltaTime;

                h.animator.SetBool("moving", true);
            }
            else
            {
                c.animator.SetBool("moving", false);
            }

        }
        base.Execute();
    }
	
	public override void Exit(){
        c.animator.SetBool("shooting", false);
        c.animator.SetBool("moving", false);
        base.Exit();
	}

}
