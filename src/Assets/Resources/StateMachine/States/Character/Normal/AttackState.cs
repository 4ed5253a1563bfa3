/*
 * Zombie attack loop: fires the attack trigger whenever its countdown drops below zero, then
 * restarts the countdown from AttackInterval.
 */
using UnityEngine;

public class AttackState : State {
	float exitTime;
	float _attackTiming;
	
	public AttackState()
	{
	}
	
	public override void Enter ()
	{
		base.Enter ();
		// The countdown carries over between visits: time spent away is subtracted, so leaving
		// with 1.5 left and returning 2 seconds later gives -0.5 and an immediate attack.
		_attackTiming -= Time.time - exitTime;
	}
	
	public override void Execute ()
	{
		if((c as Zombie).target == null || (c as Zombie).target.Dying || !(c as Zombie).target.gameObject.activeSelf)
		{
			_attackTiming = 0;
			base.Execute ();
			return;
		}
		Vector3 _dPos = (c as Zombie).GetRealDistance((c as Zombie).target);
		if (c.moveSpeed >= 0 && stateTime < stateData.StateTime)
		{
			c.UpdateFlipping(-_dPos);
		}
		if(_attackTiming < 0)
		{
			c.UpdateFlipping(-_dPos);
			_attackTiming = (c as Zombie).data.AttackInterval;
			c.animator.SetTrigger("attack");
			c.animator.SetBool("moving", false);
		}
		else
		{
			_attackTiming -= Time.deltaTime;
		}
		base.Execute ();
	}
	
	/// <summary>
	/// Transitions are allowed only near the end of the countdown, below 0.1.
	/// </summary>
	public override bool CheckTrigger ()
	{
		if(_attackTiming < 0.1f)
		{
			return base.CheckTrigger();
		}
		return false;
	}
	
	public override void Exit ()
	{
		base.Exit ();
		exitTime = Time.time;
	}
}
