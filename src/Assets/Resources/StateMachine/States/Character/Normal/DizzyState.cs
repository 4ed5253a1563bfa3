/*
 * Stun state: sets the dizzy animation, lights a UI button and plays a sound, clears both on exit,
 * and returns to the previous state when the cast finishes.
 */
using UnityEngine;

public class DizzyState : State {
	public DizzyState(){
		
	}
	public override void Enter ()
	{
		base.Enter ();
		c.animator.SetTrigger("dizzyTrigger");
		c.animator.SetBool("dizzy",true);
		BattleUIController.Instance.daoButton.lightRoot.SetActive(true);
		AudioManager.PlaySound(AudioManager.BreakSound,0.1f,1);
	}
	
	public override void Exit ()
	{
		c.animator.SetBool("dizzy",false);
		BattleUIController.Instance.daoButton.lightRoot.SetActive(false);
	}

	public override void OnFinishStateCast ()
	{
		c.ChangeState(c.lastStateId);
	}
}
