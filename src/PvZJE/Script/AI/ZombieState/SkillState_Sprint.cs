/*
 * A charge attack built on the laser state. After a 0.9 s wind-up it moves horizontally toward the
 * target's side at entry, at a speed from Param5, clearing the laser collider every damage
 * interval. Execute replaces the base behaviour and runs its own stateTime check.
 */
using UnityEngine;
using System.Globalization;

public class SkillState_Sprint : SkillState_Laser
{
	private float mSpeed;
	private Vector3 mDirect;
	private float mMoveDelayTimeTemp;
	private float mMoveDelayTime = 0.9f;

	public override void Enter ()
	{
		base.Enter ();

		// The base Enter also parses Param5, as the move flag; here the same string is the sprint
		// speed.
		mSpeed = float.Parse (stateData.Param5, CultureInfo.InvariantCulture);

		c.animator.SetTrigger (_animParam);

		Vector3 dir = c.target.transform.position - c.transform.position;
		c.UpdateFlipping (-dir);
		// Only the x part of the entry direction is kept, so the charge follows a straight
		// horizontal line.
		mDirect = new Vector3 (dir.x, 0, 0);
		GetAttackCollider ();
		mMoveDelayTimeTemp = mMoveDelayTime;
    
	}

	public override void Execute ()
	{
		stateTime += Time.deltaTime;
		if (stateTime >= stateData.StateTime)
			CheckTrigger ();
		
		// Besides needing a target, this checks the sprinting character's own Dying and active
		// state, not the target's.
		if (c.target == null || c.Dying || !c.gameObject.activeSelf) {
			return;
		}
		
		if (mMoveDelayTimeTemp > 0) {
			mMoveDelayTimeTemp -= Time.deltaTime;
			return;
		}

		c.transform.position += mDirect.normalized * mSpeed * Time.deltaTime;
		if (_damageIntervalTemp > 0) {
			GetAttackCollider ();
			_damageIntervalTemp -= Time.deltaTime;
			if (_damageIntervalTemp <= 0) {
				_damageIntervalTemp = _damageInterval;
                
				if (_attackCollider != null)
					_attackCollider.Clear ();
			}
		}
	}
}
