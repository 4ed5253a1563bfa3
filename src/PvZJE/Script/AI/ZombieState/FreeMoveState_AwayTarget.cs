/*
 * A wander variant that rolls every frame with a radius picked once per entry between 3 and 5. It
 * moves only while the current point is on the character's own side of the live target.
 */
using UnityEngine;

public class FreeMoveState_AwayTarget : FreeMoveState
{
	public float wanderRangeScaleMin = 3;
	public float wanderRangeScaleMax = 5;

	public override void Enter ()
	{
		base.Enter ();
		wanderRangeScale = Random.Range (wanderRangeScaleMin, wanderRangeScaleMax);
		wanderingProbability = 1;
	}

	public override void Execute ()
	{
		base.Execute ();
	}

	protected override bool RandomWanderRange()
	{
		if(!base.RandomWanderRange()){
			return false;

		}
		
		if (c.target == null || c.target.Dying || !c.target.gameObject.activeSelf) {
			return false;
		}

		// Example: self at x 0 and target at x 5. A point at x 8 has the same sign as the target
		// gap, so it lies past the target and Execute skips moving. A point at x 2 is followed.
		if (Mathf.Sign (_wanderTarget.Value.x - c.target.transform.position.x) == Mathf.Sign (c.target.transform.position.x - c.transform.position.x)) {
			return false;
		}

		return true;
	}
}
