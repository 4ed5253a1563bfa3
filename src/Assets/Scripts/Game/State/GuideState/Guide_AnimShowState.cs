/*
 * Guide state that sets the animator bool named by Param2 to true on Enter and back to false on
 * Exit.
 */
using UnityEngine;

public class Guide_AnimShowState : GuideState
{
	public Guide_AnimShowState()
	{
	}
    public override void Enter()
    {
        base.Enter();
        if(!string.IsNullOrEmpty(stateData.Param2))
            c.animator.SetBool(stateData.Param2, true);
    }

    public override void Exit()
    {
        base.Exit();
 
        c.animator.SetBool(stateData.Param2, false);
    }
}
