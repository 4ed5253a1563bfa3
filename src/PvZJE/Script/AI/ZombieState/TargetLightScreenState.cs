/*
 * An attack-mode walk: it marks the zombie as Attacking and moves it horizontally toward
 * BattleScene's lightScreen each frame.
 */
using UnityEngine;

public class TargetLightScreenState : State
{
	public override void Enter ()
	{
		base.Enter ();
		((Zombie)c).attackMode = ZombieAttackMode.Attacking;
	}

	public override void Execute ()
	{
		base.Execute ();
		Vector3 dir = BattleScene.Instance.lightScreen.transform.position - c.transform.position;
		dir.z = 0;
		dir.y = 0;
		// A negative moveSpeed leaves the facing unchanged. Movement needs ActualMoveSpeed above
		// zero; otherwise the moving animation is turned off.
		if (c.moveSpeed >= 0)
			c.UpdateFlipping (-dir);
		if (c.ActualMoveSpeed > 0) {
			c.transform.position += dir.normalized * c.ActualMoveSpeed * Time.deltaTime;
			c.animator.SetBool ("moving", true);
		} else
			c.animator.SetBool ("moving", false);
	}

	public override void Exit ()
	{
		base.Exit ();
		c.animator.SetBool ("moving", false);
	}
}
