/*
 * Zombie chase state: each frame steers toward a live target, or looks for a new one, and moves at
 * ActualMoveSpeed.
 */
using UnityEngine;
using System.Globalization;

public class AttackMoveState : State
{
	float _attackXLimit;
	Vector3 move;
	float mScreenMoveSpeedScale = 1;
	public AttackMoveState (){
	}
	
	public override void Enter ()
	{
		base.Enter ();
		(c as Zombie).attackMode = ZombieAttackMode.Attacking;
		// Param1 overrides the horizontal stop distance; when it is empty, attackRangeX is used.
		if(string.IsNullOrEmpty(stateData.Param1))
		{
			_attackXLimit = (c as Zombie).attackRangeX;
		}
		else
		{
			_attackXLimit=float.Parse(stateData.Param1, CultureInfo.InvariantCulture);
		}
	}

	public override void Execute ()
	{
		base.Execute ();
		if(c.target != null && !c.target.Dying && c.target.gameObject.activeSelf)
		{
			move = (c.target).transform.position - c.transform.position;
		}else if (c.IsZombie())
		{
			c.target = c.FindTarget();
		}
		move.z = 0;
		if(c.moveSpeed >= 0)
		{
			c.UpdateFlipping(-move);
		}
		// On screen, the x component is dropped within the limit so the zombie only lines up
		// vertically; off screen it moves twice as fast with a random vertical jitter of up to
		// 0.3.
		if (Util.IsInScreen (c.transform)) {
			if(Mathf.Abs(move.x)<_attackXLimit)
			{
				move.x = 0;
			}
			mScreenMoveSpeedScale = 1;
		} else {
			mScreenMoveSpeedScale = 2;
			move.y += Random.Range(-0.3f, 0.3f);
		}
		if(c.ActualMoveSpeed > 0)
		{
			c.transform.position += move.normalized * c.ActualMoveSpeed * Time.deltaTime * mScreenMoveSpeedScale;
			c.animator.SetBool("moving", true);
		}
		else
		{
			c.animator.SetBool("moving", false);
		}
	}
	
	public override void Exit ()
	{
		base.Exit ();
		c.animator.SetBool("moving", false);
	}
}
