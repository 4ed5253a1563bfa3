/*
 * Walks the character to the right until Util.IsInScreen reports it is off-screen, then
 * deactivates it.
 */
using UnityEngine;

public class OutScreenState : State
{
	public override void Enter ()
	{
		base.Enter ();
		c.Flipped = true;
		c.animator.SetBool ("moving", true);
	}

	public override void Execute ()
	{
		base.Execute ();
		// x is fixed at 1 and y is a random value in moveRange's y span, so the heading changes
		// each frame. For example, y = 1 gives a 45-degree step.
		Vector3 dir = new Vector3 (1, Random.Range (c.moveRange.yMin, c.moveRange.yMax));
		c.transform.position += dir.normalized * c.ActualMoveSpeed * Time.deltaTime;
       

		if (!Util.IsInScreen (c.transform)) {
			c.gameObject.SetActive (false);
		}
	}
}
