/*
 * Runs the hero right through a level change, taking no damage and ignoring move limits, while
 * pulling Y back into a band. Just past the right edge of its move range it broadcasts the
 * change-level message once. When its X lands just inside the left edge of the range, it returns
 * to the default state, and Exit restores damage and limits.
 */
using UnityEngine;

public class HeroAutoForwardState : State
{
    private Hero h;
    public bool moveRangeFlag1 = false;
    public bool moveRangeFlag2 = false;
    public override void Enter()
    {
        base.Enter();

        h = c as Hero;
        moveRangeFlag1 = false;
        moveRangeFlag2 = false;
        
        h.ignoreMoveRange = true;
        h.damageScale = 0;
    }

    public override void Execute()
    {

        base.Execute();
        float deltaY = 0;

        // Outside the band from -1.44 to -0.74, Y is steered toward -1.28 by the raw gap. At y=0,
        // deltaY is -1.28, so the first steps are steep.
        if (h.transform.position.y > -0.74f || h.transform.position.y < -1.44f)
        {
            deltaY = -1.28f - h.transform.position.y;
        }

        Vector3 dir = new Vector3(1, deltaY, 0);
        dir.Normalize();
        Vector3 newPosition = h.transform.position + Time.deltaTime * dir * h.ActualMoveSpeed;
        h.transform.position = newPosition;

        h.animator.SetBool("shooting", false);
        h.animator.SetBool("moving", true);
        h.animator.SetBool("reversed", false);
        h.Flipped = dir.x < 0;

        // Each flag fires its action once per Enter. Both windows are only 0.5 wide on X, so they
        // are caught only by a frame that lands inside them.
        if (!moveRangeFlag1 && newPosition.x > h.moveRange.xMax + 3 &&
            newPosition.x < h.moveRange.xMax + 3.5f)
        {
            moveRangeFlag1 = true;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString(), 3);

        }

        if (!moveRangeFlag2)
        {
            if (newPosition.x > h.moveRange.xMin && newPosition.x < h.moveRange.xMin + 0.5f)
            {
                moveRangeFlag2 = true;
								h.ChangeState(h.defaultState);
            }
        }
    }
	
	public override void Exit(){
        h.ignoreMoveRange = false;
		h.damageScale = 1;
		h.animator.SetBool("moving", false);
        h.animator.SetBool("shooting", false);
		base.Exit();
	}
}
