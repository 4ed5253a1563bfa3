/*
 * Plays a list of animation steps in order while the state runs: Enter resets the index to -1 so
 * the first Execute starts step 0, and each step is held for its continueTime before the next
 * plays.
 */
using UnityEngine;

public class AnimStageState : State {

	protected AnimTweener[] mAnimTweeners;
	
	protected float mAnimTimeTemp;
	
	protected int mAnimCurrState = -1;
	
	public AnimStageState(){
	}
	
	public override void Enter ()
	{
		base.Enter ();
		mAnimCurrState = -1;
		mAnimTimeTemp = 0;
	}
	
	public override void Execute ()
	{
		base.Execute ();
		UpdataAnimState();
	}
	protected virtual void UpdataAnimState(){
		if(mAnimTweeners.Length == 0)
			return;
		if(mAnimCurrState >= mAnimTweeners.Length)
			return; 
		if(mAnimTimeTemp > 0){
			mAnimTimeTemp -= Time.deltaTime;
		}
		else{
			mAnimCurrState++;
			if(mAnimCurrState <  mAnimTweeners.Length){
				c.animator.Play(mAnimTweeners[mAnimCurrState].animName);
				mAnimTimeTemp = mAnimTweeners[mAnimCurrState].continueTime;
			}
		}
	}
}
