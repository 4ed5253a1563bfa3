/*
 * Slides the hero along X at a speed that shrinks by 12 units per second each second. It then
 * returns to the default state under auto battle, or to Other otherwise. Colliding with any
 * non-zombie character ends the slide early the same way.
 */
using UnityEngine;

public class HeroKnockBackState : State
{
    private Hero h;

    public float knockBackDist;
    public override void Enter()
    {
        base.Enter();
        h = c as Hero;

        h.heroState = HeroState.KnockBacking;
    }

    public override void Execute()
    {
        base.Execute();
        // knockBackDist works as a signed speed. Starting at 6, it drops by 12·dt each frame, and
        // once it crosses zero its sign matches the deceleration, ending the state after about
        // half a second. A start of 0 ends on the first frame, because Mathf.Sign(0) is 1.
        float deceleration = -12f * Mathf.Sign(knockBackDist);
        knockBackDist += deceleration * Time.deltaTime;
        float deltaPosX = knockBackDist * Time.deltaTime;
        h.transform.Translate(deltaPosX, 0, 0);

        if (Mathf.Sign(deceleration) == Mathf.Sign(knockBackDist))
        {
            if (h.autoBattle)
            {
                h.ChangeState(h.defaultState);
            }
            else
            {
                h.ChangeState(HeroState.Other);
            }
        }
    }
	
    public override void Exit()
    {
        base.Exit();

    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        Character c = collision.gameObject.GetComponent<Character>();

        if (c == null)
            return;

        if (!c.IsZombie())
        {
            if (h.autoBattle)
            {
                h.ChangeState(h.defaultState);
            }
            else
            {
                h.ChangeState(HeroState.Other);
            }
        }
    }
}
