/*
 * Moves a character toward random wander points inside a rectangle. Enter reads the wander chance,
 * the radius, and the hero-centering and target-facing flags from stateData strings. Each Execute
 * asks RandomWanderRange for a point, which may roll a new one with the given per-frame chance,
 * and then steps toward it. A point is dropped when it is reached, or when the character moves too
 * little over a half-second window, so a blocked character picks a new point instead of pushing
 * forever. Subclasses override RandomWanderRange to reject points.
 */
using UnityEngine;
using System.Globalization;

public class FreeMoveState : State
{
	/// <summary>
	/// Current destination. Null means there is none, so the next Execute may roll for a new one.
	/// </summary>
	protected Vector3? _wanderTarget;
	public float wanderingProbability = 0.05F;
	public float wanderRangeScale = 3;
	public bool aroundHero;
	public bool faceTarget;

	/// <summary>
	/// Sampling window and minimum travel: if the position changes by no more than _stayDelta over
	/// _stayTime seconds of moving, the point counts as unreachable and is cleared.
	/// </summary>
	private float _stayTime = 0.5f;
	private float _stayTimeTemp;
	private float _stayDelta = 0.02f;
	private Vector3 _lastPos;
	private Vector3 _curPos;

	public override void Enter ()
	{
		base.Enter ();
		_wanderTarget = null;

		// Parsing uses the invariant culture, so "0.05" reads the same on any locale. Param4 may
		// be empty, and then faceTarget keeps its current value.
		wanderingProbability = float.Parse (stateData.Param1, CultureInfo.InvariantCulture);
		wanderRangeScale = float.Parse (stateData.Param2, CultureInfo.InvariantCulture);
		aroundHero = float.Parse (stateData.Param3, CultureInfo.InvariantCulture) == 1;

		if (!string.IsNullOrEmpty (stateData.Param4))
			faceTarget = float.Parse (stateData.Param4, CultureInfo.InvariantCulture) == 1;

		_curPos = c.transform.position;
		_lastPos = _curPos;
	}

	public override void Execute ()
	{
		base.Execute ();

		if (!RandomWanderRange ())
			return;
		Vector3 dir = _wanderTarget.Value - c.transform.position;
		dir.z = 0;
		// This adds a small vertical jitter each frame, which also blurs the arrival check below
		// slightly.
		dir.y += Random.Range (-0.2f, 0.2f);
		// The threshold is squared, so 0.1 means within about 0.32 units. With
		// wanderingProbability at 1 a new point is rolled at once, so the moving animation is left
		// on.
		if (dir.sqrMagnitude < 0.1f) {
			_wanderTarget = null;
			if (wanderingProbability < 1)
				c.animator.SetBool ("moving", false);
		} else {
			if (c.target != null && !c.target.Dying && c.target.gameObject.activeSelf &&faceTarget){
				c.UpdateFlipping (c.transform.position - c.target.transform.position);
			}
			c.transform.position += dir.normalized * c.ActualMoveSpeed * Time.deltaTime;
			c.animator.SetBool ("moving", true);
			_stayTimeTemp += Time.deltaTime;
			if (_stayTimeTemp >= _stayTime) {
				_stayTimeTemp = 0;
				_curPos = c.transform.position;
				Vector3 targetDir = _curPos - _lastPos;
				targetDir.z = 0;
				if (targetDir.magnitude <= _stayDelta) {
					_wanderTarget = null;
				}
				_lastPos = _curPos;
			}
		}
	}

	protected virtual bool RandomWanderRange ()
	{
		// A roll happens only while there is no current point. Random.value lies in [0,1], so 0.05
		// gives about a 5% chance per frame, and 1 rolls every time.
		if (!_wanderTarget.HasValue) {
			if (Random.value < wanderingProbability) {
				Vector3 center = c.transform.position;
				if (aroundHero && BattleScene.Instance.hero != null && !BattleScene.Instance.hero.Dying && BattleScene.Instance.hero.gameObject.activeSelf) {
					center = BattleScene.Instance.hero.transform.position;
				}
				// The offset is a random point in a sphere of radius wanderRangeScale with z
				// flattened, so it lands within that radius on the x-y plane, biased toward the
				// center.
				Vector3 wanderRangeMove = Random.insideUnitSphere * wanderRangeScale;
				wanderRangeMove.z = 0;
				_wanderTarget = center + wanderRangeMove;
				// Clamps the point into the hero's moveRange. For example, a range of x 0..10 and
				// a target x of 12 gives 10.
				if (BattleScene.Instance.GetHero () != null && !BattleScene.Instance.GetHero ().moveRange.Contains (_wanderTarget.Value)) {
					Rect range = BattleScene.Instance.GetHero ().moveRange;
					Vector3 target = _wanderTarget.Value;
					target.x = Mathf.Clamp (target.x, range.xMin, range.xMax);
					target.y = Mathf.Clamp (target.y, range.yMin, range.yMax);
					_wanderTarget = target;
				}
				if (c.target != null && !c.target.Dying && c.target.gameObject.activeSelf && faceTarget) {
					c.UpdateFlipping (c.transform.position - c.target.transform.position);
				} else {
					// Facing uses the unclamped point, not the stored one.
					c.UpdateFlipping (-(center + wanderRangeMove - c.transform.position));                                            
				}
			
			} else {
				return false;
			}
		}
		return true;
	}

	public override void Exit ()
	{
		c.animator.SetBool ("moving", false);
		base.Exit ();
	}
}
