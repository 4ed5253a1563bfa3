/*
 * A burst-fire attack. The zombie first slides vertically until level with the target, then sets
 * the attack trigger once per 0.12 s cooldown until Param1 shots are used. CheckTrigger keeps the
 * state from ending until the shots are gone and the last cooldown has run out.
 */
using UnityEngine;

public class SkillState_GunFire : State
{
	
	private float _fireCooldown = 0.12f;

	private bool _moveFlag = false;
	private int _fireTime = 3;
	private float _fireCooldownTemp = 0;

	private Transform _moveTarget;

	public override void Enter ()
	{
		base.Enter ();
		_moveFlag = true;
		_fireTime = int.Parse (stateData.Param1);
		_fireCooldownTemp = _fireCooldown;
	}

	public override void Execute ()
	{
		if (c.target != null && !c.target.Dying && c.target.gameObject.activeSelf) {
			_moveTarget = c.target.transform;
		}
		Vector3 dir = _moveTarget.position - c.transform.position;
		if (_moveFlag) {
			dir.z = 0;
			dir.x = 0;

			// The step is along y only, a fixed speed-based amount per frame toward the target's
			// level.
			float newPosY = c.transform.position.y + Mathf.Sign (dir.y) * c.ActualMoveSpeed * Time.deltaTime;
			c.transform.position = new Vector3 (c.transform.position.x, newPosY, c.transform.position.z);
			c.animator.SetBool ("moving", true);
			// A change in the sign of the y gap means the step crossed the target's level. For
			// example, a gap of 0.05 and a step of 0.1 ends 0.05 past, and moving stops there
			// instead of swinging back.
			if (Mathf.Sign (dir.y) != Mathf.Sign ((_moveTarget.position - c.transform.position).y)) {
				_moveFlag = false;
				c.animator.SetBool ("moving", false);
			}

		} else if (_fireCooldownTemp > 0) {
			_fireCooldownTemp -= Time.deltaTime;
		} else {
			c.UpdateFlipping (-dir);
			// The cooldown restarts on every shot, so shots land 0.12 s apart, starting 0.12 s
			// after alignment.
			_fireCooldownTemp = _fireCooldown;
			c.animator.SetTrigger ("attack");
			_fireTime--;
		}

		base.Execute ();
	}

	public override bool CheckTrigger ()
	{
		if (_fireCooldownTemp > 0)
			return false;
		if (_fireTime > 0)
			return false;
		return base.CheckTrigger ();
	}

	public override void Exit ()
	{
		base.Exit ();
	}

}
