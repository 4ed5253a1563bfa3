/*
 * Walks the hero in for at most appearTime seconds toward the signed appearDeltaX, with move
 * limits off, then hands control to Other.
 */
using UnityEngine;

public class HeroAppearState : State
{

    public float appearDeltaX = 0;
    public float appearTime = 0;
	
	private Hero h;


    public override void Enter()
    {
        base.Enter();

        h = c as Hero;
        h.heroState = HeroState.Appearing;


        this.c.ignoreMoveRange = true;
    }

    public override void Execute()
    {
        base.Execute();

        // appearTime and appearDeltaX must be set before entry. With appearTime 0, the first
        // Execute leaves at once.
        if (appearTime <= 0)
        {
            h.ChangeState(HeroState.Other);
            return;
        }
        appearTime -= Time.deltaTime;

        // The hero idles whenever its facing disagrees with the remaining delta, or the delta is
        // 0. For example, a delta of 2 at speed 4 is used up after half a second, and the hero
        // idles until appearTime runs out.
        if ((appearDeltaX <= 0 && !h.Flipped) || (appearDeltaX >= 0 && h.Flipped))
        {
            h.animator.SetBool("moving", false);
            return;
        }

        Vector3 dir = new Vector3(appearDeltaX, 0);
        dir = dir.normalized;
        Vector3 newPosition = h.transform.position + Time.deltaTime * h.ActualMoveSpeed * dir;

        h.transform.position = newPosition;

        appearDeltaX -= Time.deltaTime * h.ActualMoveSpeed * dir.x;

        h.animator.SetBool("moving", true);

    }

    public override void Exit()
    {
        base.Exit();

        h.animator.SetBool("moving", false);
        this.c.ignoreMoveRange = false;
    }

}
