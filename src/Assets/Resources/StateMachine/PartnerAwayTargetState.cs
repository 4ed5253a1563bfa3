/*
 * On entry fixes a horizontal direction from the current facing and flips the character; each
 * frame it then walks that way at ActualMoveSpeed.
 */
using UnityEngine;

public class PartnerAwayTargetState : State {
	Vector3 _moveNor;
	public PartnerAwayTargetState(){
	
	}
	
	public override void Enter ()
	{
		base.Enter ();
		_moveNor = new Vector3(c.Flipped?1:-1,0,0);
		c.Flipped = !c.Flipped;
	}
	
	public override void Execute ()
	{
		Vector3 currPos = c.transform.position + Time.deltaTime * c.ActualMoveSpeed * _moveNor;
		c.transform.position = currPos;
		c.animator.SetBool("moving", true);
		base.Execute ();
	}

}
