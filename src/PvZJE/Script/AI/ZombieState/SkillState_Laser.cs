/*
 * A beam attack. It optionally lines up vertically with the target first, then sets the animator
 * trigger named by Param4. Enter reads the damage scale, knock-back, damage interval and move flag
 * from stateData. The collider found under the zombie receives the scale and knock-back, and Clear
 * is called on it every interval. SkillState_Sprint reuses these fields and GetAttackCollider.
 */
using UnityEngine;
using System.Globalization;

public class SkillState_Laser : State
{
	/// <summary>
	/// _damageIntervalTemp counts down to the next Clear and is reset to _damageInterval whenever
	/// it reaches zero.
	/// </summary>
	protected float _damageInterval = 0.1f;
	protected float _damageIntervalTemp = 0.1f;
	protected float _damageScale = 2;
	protected float _knockBackDist = 0.5f;

	protected Weapon_ColliderForZombie _attackCollider;
	protected string _animParam;
	private Zombie z;
	private bool _moveFlag = false;
	private bool canMove = false;
	private Transform _moveTarget;

	public override void Enter ()
	{
		base.Enter ();
		z = c as Zombie;
		_damageIntervalTemp = _damageInterval;
		_damageScale = float.Parse (stateData.Param1, CultureInfo.InvariantCulture);
		_knockBackDist = float.Parse (stateData.Param2, CultureInfo.InvariantCulture);
		_damageInterval = float.Parse (stateData.Param3, CultureInfo.InvariantCulture);
		_animParam = stateData.Param4;
		_moveFlag = true;
		// A Param5 of 1 makes the zombie line up vertically before firing. Any other value fires
		// at once.
		canMove = float.Parse (stateData.Param5, CultureInfo.InvariantCulture) == 1;
		GetAttackCollider ();
	}

	protected void GetAttackCollider ()
	{
		// The collider is looked up until it is found, then cached. Scale and knock-back are
		// copied only at that first successful lookup.
		if (_attackCollider == null) {
			_attackCollider = z.GetComponentInChildren<Weapon_ColliderForZombie> ();
			if (_attackCollider != null) {
				_attackCollider.damageScale = this._damageScale;
				_attackCollider.knockBackDist = this._knockBackDist;
			}
		}

	}

	public override void Execute ()
	{
		base.Execute ();
		// Without a live target nothing runs this frame, including the damage timer.
		if (c.target != null && !c.target.Dying && c.target.gameObject.activeSelf) {
			_moveTarget = c.target.transform;
		} else {
			return;
		}
		Vector3 dir = _moveTarget.position - c.transform.position;
		if (_moveFlag) {
			c.UpdateFlipping (-dir);
			if (!canMove) {
				z.animator.SetTrigger (_animParam);
				_moveFlag = false;
			} else {
				dir.z = 0;
				dir.x = 0;
				float newPosY = c.transform.position.y + Mathf.Sign (dir.y) * c.ActualMoveSpeed * Time.deltaTime;
				c.transform.position = new Vector3 (c.transform.position.x, newPosY, c.transform.position.z);
				c.animator.SetBool ("moving", true);
				// The same crossing check as the gun state: the trigger fires on the frame the
				// vertical gap changes sign.
				if (Mathf.Sign (dir.y) != Mathf.Sign ((_moveTarget.position - c.transform.position).y)) {
					_moveFlag = false;
					c.animator.SetBool ("moving", false);
					z.animator.SetTrigger (_animParam);
				}
			}
		} else {
			GetAttackCollider ();
			// Example: an interval of 0.1 at 60 fps gives a Clear about every 6 frames.
			if (_damageIntervalTemp > 0) {
				_damageIntervalTemp -= Time.deltaTime;
				if (_damageIntervalTemp <= 0) {
					_damageIntervalTemp = _damageInterval;
					if (_attackCollider != null)
						_attackCollider.Clear ();
				}
			}

		}
	}

}
