/*
 * Zombie spawn state: reads camera-shake amplitude, duration and count from Param1 to Param4, may
 * leave at once if a trigger already holds, and otherwise plays a pooled appear effect and shakes
 * the screen.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class AppearState : State {
	float mAmplitudeX;
	float mAmplitudeY;
	float mDuration;
	int mTimes;
	public AppearState(){
	}
	
	public override void Enter ()
	{
		base.Enter ();
		mAmplitudeX = float.Parse(stateData.Param1, CultureInfo.InvariantCulture);
		mAmplitudeY = float.Parse(stateData.Param2, CultureInfo.InvariantCulture);
		mDuration = float.Parse(stateData.Param3, CultureInfo.InvariantCulture);
		mTimes = int.Parse(stateData.Param4);
		// Triggers with no on-screen condition are made to wait the zombie's AppearTime; this
		// writes into the trigger data objects themselves.
		foreach (var triggerData in triggerDatas) {
			if(triggerData.InScreen == 0)
			{
				triggerData.DelayTime = (c as Zombie).data.AppearTime;
			}
		}
		// Checked on entry so the state can be skipped; the first trigger that holds picks a
		// weighted destination and returns before the effect and cantInterruptTime are set.
		foreach (var triggerData in triggerDatas) {
			bool toState = StateChangeTriggerForZombie.StateTriggerForZombie(triggerData, c as Zombie, stateTime);
			if(toState)
			{
				int[] toStateIdArray = Util.GetIntArrayFromString(triggerData.ToStateId, ',');
				float[] toStateProbabilityArray = Util.GetFloatArrayFromString(triggerData.Probability, ',');
				int resultStateId = StateChangeTriggerForZombie.StateTriggerForZombie_Probability(toStateIdArray, toStateProbabilityArray);
				c.ChangeState(resultStateId);
				return;
			}
		}
		if(!c.ignoreUpdate)
		{
			StartCoroutine(AppearEffect());
			CameraManager.Instance.ShakeScreen(mAmplitudeX, mAmplitudeY, mDuration, mTimes, true);
		}
		(c as Zombie).cantInterruptTime = 0.3f;
	}
	
	IEnumerator AppearEffect ()
	{
		GameObject go = PoolManager.Instance.BorrowResource(PoolManager.ZombieAppearFilePath);
		c.hitEffectPos.AttachChild(go.transform, true);
		go.transform.localPosition = new Vector3(-0.22f,-0.38f);
		go.transform.localScale = Vector3.one * c.transform.localScale.x/c.defaultlocalScale.x;
		// The pooled effect is returned after the same AppearTime that the delayed triggers wait
		// for.
		yield return new WaitForSeconds((c as Zombie).data.AppearTime);
		PoolManager.Instance.ReturnResource(PoolManager.ZombieAppearFilePath,go);
	}
	
	public override void Exit ()
	{
		base.Exit ();
	}
}
