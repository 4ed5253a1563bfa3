/*
 * Drives a leap attack in four timed animation stages, each playing a clip and, where a position
 * tween exists for it, moving the character. The zombie rises, slides toward the target's starting
 * x, then drops onto a warning circle that tracked the target until the drop began. Enter must run
 * first, since it builds the stages and hides the shadow that stage 3 restores.
 */
using UnityEngine;

public class SkillState_JumpAttack : AnimStageState
{
	protected Vector3 mTargetPos;
	public FollowHero fh;
	public override void Enter ()
	{
		base.Enter ();

		// Captured once, so stage 1 slides toward where the target stood when the jump began.
		mTargetPos = c.target.transform.position;

		Vector3 dir = c.target.transform.position - c.transform.position;
		c.UpdateFlipping (-dir);

		// Durations total 0.6 + 0.2 + 0.5 + 1 = 2.3 seconds.
		mAnimTweeners = new AnimTweener[] {
			new AnimTweener {
				deltaPos = new Vector3 (0, 1.0f, 0),
				animName = "Attack_2-1",
				continueTime = 0.6f
			},
			new AnimTweener {
				deltaPos = Vector3.zero,
				animName = "Attack_2-2",
				continueTime = 0.2f
			},
			new AnimTweener {
				deltaPos = Vector3.zero,
				animName = "Attack_2-2",
				continueTime = 0.5f
			},
			new AnimTweener {
				deltaPos = Vector3.zero,
				animName = "Attack_2-3",
				continueTime = 1f
			}
		};
		c.shadow.ShowShadow (false);
		c.ignoreMoveRange = true;
	}

	protected override void UpdataAnimState ()
	{
		if (mAnimTweeners.Length == 0)
			return;
		if (mAnimCurrState >= mAnimTweeners.Length)
			return;
		// The next stage starts only once the timer reaches zero or below.
		if (mAnimTimeTemp > 0) {
			mAnimTimeTemp -= Time.deltaTime;
		} else {
			mAnimCurrState++;
			if (mAnimCurrState < mAnimTweeners.Length) {
				c.animator.Play (mAnimTweeners [mAnimCurrState].animName);
				mAnimTimeTemp = mAnimTweeners [mAnimCurrState].continueTime;
				// Tween groups are offset by 100, so stage 2 uses group 102.
				TweenPosition tween = c.GetTweenByGroup (100 + mAnimCurrState) as TweenPosition;
				if (tween != null) {
					Vector3 to = c.transform.position;
					if (mAnimCurrState == 0) {
						to.y += 5f;

						GameObject obj = PoolManager.Instance.BorrowResource (PoolManager.RangeWarnCircleFilePath);
						fh = obj.GetComponent<FollowHero> ();
						fh.isFollow = true;
						fh.tar = c.target.transform;
						// A zombie scaled 2 against a default of 1 doubles the circle's default
						// scale.
						fh.transform.localScale = fh.defaultlocalScale * c.transform.localScale.x / (c).defaultlocalScale.x;
						fh.Init (PoolManager.Instance._resourcePool [PoolManager.RangeWarnCircleFilePath]);
						obj.transform.parent = BattleScene.Instance.enemiesRoot;
					} else if (mAnimCurrState == 1) {
						to.x = mTargetPos.x;
					} else if (mAnimCurrState == 2) {
						// Landing on the circle's current position, then freezing it, fixes where
						// the hit falls.
						to = fh.transform.position;
						fh.isFollow = false;
					}
					tween.duration = mAnimTweeners [mAnimCurrState].continueTime;
					tween.from = c.transform.position;
					tween.to = to;
					tween.enabled = true;
					tween.ResetToBeginning ();
				}


				// Cleanup runs whether or not a tween exists for this stage.
				if (mAnimCurrState == 3) {
					fh.OnMyDestroy ();
					c.shadow.ShowShadow (true);
					c.ignoreMoveRange = false; 
				}
			}
		}
	}

	public override void Exit ()
	{
		base.Exit ();
	}
}
