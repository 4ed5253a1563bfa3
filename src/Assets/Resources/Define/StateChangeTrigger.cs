/*
 * Decides whether a hero or zombie should leave its current state by testing a StateTriggerData
 * record against the character, its target, the battle and the guide UI. Each public check runs
 * its conditions in a fixed order and returns false at the first that fails, so a trigger fires
 * only when every configured condition holds. Most conditions are tri-state ints: 1 requires the
 * test to pass, -1 requires it to fail, and 0 skips it. The zombie side also picks a destination
 * state by weighted random choice, and can delete a one-shot trigger from the states it leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateChangeTriggerForHero
{
	public StateChangeTriggerForHero ()
	{
	}

	/// <summary>
	/// Heroes use a fixed box: within 3.3 units horizontally and 0.1 vertically of the target, in
	/// either direction and whatever the facing.
	/// </summary>
	static bool Trigger_AttackDist (Hero source)
	{
		Vector3 _dPos = source.GetRealDistance (source.target);
		if (Mathf.Abs (_dPos.x) <= 3.3f && Mathf.Abs (_dPos.y) <= 0.1f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Calls FindTarget on every evaluation, even when the condition asks for no target, so
	/// checking HaveTarget can change source.target.
	/// </summary>
	static bool Trigger_GetTarget (Hero source)
	{
		source.FindTarget ();
		return source.target != null;
	}

	/// <summary>
	/// Straight-line distance against a radius; the bound is exclusive, so a distance exactly equal
	/// to customRange fails.
	/// </summary>
	static bool Trigger_CustomRange (Hero source, float customRange)
	{
		var _dPos = source.GetRealDistance (source.target);
		float dist = _dPos.magnitude;
		if (dist < customRange) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Box test on the offset to the target, mirrored on x when the hero is flipped so the X range
	/// reads relative to facing; with no target the test fails, so CastInRange -1 then passes.
	/// </summary>
	static bool Trigger_InRange (StateTriggerData stateTriggerData, Hero source)
	{
		Range xRange, yRange;
		xRange.min = stateTriggerData.MinRangeX;
		xRange.max = stateTriggerData.MaxRangeX;
		yRange.min = stateTriggerData.MinRangeY;
		yRange.max = stateTriggerData.MaxRangeY;
		if (source.target == null) {
			return false;
		}
		var _dPos = source.GetRealDistance (source.target);
		if (source.Flipped) {
			_dPos.x = -_dPos.x;
		}
		if (xRange.Contains (_dPos.x) && yRange.Contains (_dPos.y)) {
			return true;
		}
		return false;
	}

	static bool Trigger_InScreen (Hero source)
	{
		if (Util.IsInScreen (source.transform)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Casts the target to Zombie; needs a target that is not dying, is active and has armor above
	/// zero.
	/// </summary>
	static bool Trigger_TargetHasArmor (Hero source)
	{
		if(source.target != null && !source.target.Dying && source.target.gameObject.activeSelf && ((Zombie)source.target).curArmor > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True while any zombie is registered as broken; BreakState adds itself to this list on Enter
	/// and removes itself on Exit.
	/// </summary>
	static bool Trigger_HasBreak()
	{
		return BattleScene.Instance.currBreakZombie.Count > 0;
	}

	/// <summary>
	/// Passes when no guide panel is open or it shows no guide; with a guide shown, only a matching
	/// zone whose current guide Id is at least guideId passes, e.g. zone 2 with guideId 3 passes at
	/// guide 3 or 4 but not 2.
	/// </summary>
	static bool Trigger_Guide (int guideZoneId, int guideId)
	{
		if (HudManager.Instance.GetOpenHud (HudType.PanelGuide) != null) {
			GuideData currGuide = (HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).currGuide;
			if (currGuide == null) {
				return true;
			}
			if (currGuide != null && guideZoneId == currGuide.ZoneId && guideId <= currGuide.Id) {
				return true;
			}
		} else {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Requires the elapsed time to strictly exceed DelayTime: with DelayTime 0.5, an input of
	/// exactly 0.5 is rejected.
	/// </summary>
	public static bool StateTriggerForHero (StateTriggerData stateTriggerData, Hero source, float delayTimeTemp)
	{
		if (delayTimeTemp <= stateTriggerData.DelayTime) {
			return false;
		}

		if (stateTriggerData.InScreen != 0) {
			if (stateTriggerData.InScreen == 1 && !Trigger_InScreen (source)) {
				return false;
			} else if (stateTriggerData.InScreen == -1 && Trigger_InScreen (source)) {
				return false;
			}
		}

		if (stateTriggerData.HaveTarget != 0) {
			if (stateTriggerData.HaveTarget == 1 && !Trigger_GetTarget (source)) {
				return false;
			} else if (stateTriggerData.HaveTarget == -1 && Trigger_GetTarget (source)) {
				return false;
			}
		}

		// Any nonzero InViewRange, IsTakeDamage or AttackMode fails the hero check outright, since
		// heroes have no test for these.
		if (stateTriggerData.InViewRange != 0) {
			return false;
		}

		if (stateTriggerData.InAttackRange != 0) {
			if (stateTriggerData.InAttackRange == 1 && !Trigger_AttackDist (source)) {
				return false;
			} else if (stateTriggerData.InAttackRange == -1 && Trigger_AttackDist (source)) {
				return false;
			}
		}

		if (stateTriggerData.CastInRange != 0) {
			if (stateTriggerData.CastInRange == 1 && !Trigger_InRange (stateTriggerData, source)) {
				return false;
			} else if (stateTriggerData.CastInRange == -1 && Trigger_InRange (stateTriggerData, source)) {
				return false;
			}
		}

		if (stateTriggerData.IsTakeDamage != 0) {
			return false;
		}

		if (stateTriggerData.AttackMode != 0) {
			return false;
		}

		// For heroes CustomRange is both switch and radius: nonzero means the target must be
		// closer than that value, and there is no -1 form.
		if (stateTriggerData.CustomRange != 0 && !Trigger_CustomRange (source, stateTriggerData.CustomRange)) {
			return false;
		}

		if (stateTriggerData.TargetHasArmor != 0) {
			if (stateTriggerData.TargetHasArmor == 1 && !Trigger_TargetHasArmor (source)) {
				return false;
			} else if (stateTriggerData.TargetHasArmor == -1 && Trigger_TargetHasArmor (source)) {
				return false;
			}
		}

		// Empty or "0" skips this filter; otherwise a comma list such as "1,3" passes only when
		// the target's type is one of those ids.
		if (!string.IsNullOrEmpty (stateTriggerData.TargetEnemyType) && !stateTriggerData.TargetEnemyType.Equals ("0")) {
			int[] enemyTypeArray = Util.GetIntArrayFromString (stateTriggerData.TargetEnemyType, ',');
			bool isTrue = false;
			for (int i = 0; i < enemyTypeArray.Length; i++) {
				if (enemyTypeArray [i] == source.target.type) {
					isTrue = true;
					break;
				}
			}
			if (!isTrue) {
				return false;
			}
		}
		
		if (stateTriggerData.HasBreakEnemy != 0) {
			if (stateTriggerData.HasBreakEnemy == 1 && !Trigger_HasBreak()) {
				return false;
			} else if (stateTriggerData.HasBreakEnemy == -1 && Trigger_HasBreak()) {
				return false;
			}
		}

		// Heroes skip the guide check when GuideZoneId is 0.
		if (stateTriggerData.GuideZoneId != 0 && !Trigger_Guide (stateTriggerData.GuideZoneId, stateTriggerData.GuideId)) {
			return false;
		}

		return true;
	}
}

public class StateChangeTriggerForZombie
{
	public StateChangeTriggerForZombie ()
	{
	}

	/// <summary>
	/// Box test using the zombie's own attack ranges, on absolute offsets along both axes.
	/// </summary>
	static bool Trigger_AttackDist (Zombie source)
	{
		Vector3 _dPos = source.GetRealDistance (source.target);
		if (Mathf.Abs (_dPos.x) <= source.attackRangeX && Mathf.Abs (_dPos.y) <= source.attackRangeY) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Drops the target once the battle is complete, then searches again only when the target is
	/// missing, dying or inactive, so a valid target is kept.
	/// </summary>
	static bool Trigger_GetTarget (Zombie source)
	{
		if (BattleScene.Instance.isComplete) {
			source.target = null;
		}
		if (source.target == null || source.target.Dying || !source.target.gameObject.activeSelf) {
			source.target = source.FindTarget ();
		}
		return source.target != null;
	}

	/// <summary>
	/// Ignores depth by zeroing z; a zombie in Static attack mode uses a fixed radius of 4 instead
	/// of its data's ViewRange, both exclusive.
	/// </summary>
	static bool Trigger_ViewDist (Zombie source)
	{
		if (source == null || source.target == null) {
			return false;
		}
		Vector3 _dPos = source.transform.position - source.target.transform.position;
		_dPos.z = 0;
		float dist = _dPos.magnitude;
		if (source.attackMode == ZombieAttackMode.Static) {
			if(dist<4)
			{
				return true;
			}
		}
		else if (dist < source.data.ViewRange) {
			return true;
		}
		return false;
	}

	static bool Trigger_CustomRange (Zombie source, float customRange)
	{
		if (source.target == null) {
			return false;
		}
		Vector3 _dPos = source.transform.position - source.target.transform.position;
		_dPos.z = 0;
		float dist = _dPos.magnitude;
		if (dist < customRange) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts as damaged whenever life is below lifeMax, however small the loss.
	/// </summary>
	static bool Trigger_TakeDamage (Zombie source)
	{
		if (source.life < source.lifeMax) {
			return true;
		}
		return false;
	}

	static bool Trigger_InScreen (Zombie source)
	{
		if (Util.IsInScreen (source.transform)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Bounds from 0 to 1 inclusive are fractions of lifeMax, others are absolute life values; both
	/// ends are inclusive. With lifeMax 200, min 0.25 and max 0.5 give 50 to 100, and min 0 with
	/// max 1 always passes.
	/// </summary>
	static bool Trigger_Life (Zombie source, float minLife, float maxLife)
	{
		if (minLife == 0 && maxLife == 1) {
			return true;
		}
		float real_minLife = minLife;
		float real_maxLife = maxLife;
		if (minLife >= 0 && minLife <= 1) {
			real_minLife = source.lifeMax * minLife;
		}
		if (maxLife >= 0 && maxLife <= 1) {
			real_maxLife = source.lifeMax * maxLife;
		}
		
		if (source.life <= real_maxLife && source.life >= real_minLife) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The offset is zombie minus target, mirrored on x when flipped; the sign and magnitude steps
	/// rebuild the same signed values, so both ranges are tested on signed offsets.
	/// </summary>
	static bool Trigger_InRange (StateTriggerData stateTriggerData, Zombie source)
	{
		Range xRange, yRange;
		xRange.min = stateTriggerData.MinRangeX;
		xRange.max = stateTriggerData.MaxRangeX;
		yRange.min = stateTriggerData.MinRangeY;
		yRange.max = stateTriggerData.MaxRangeY;
		if (source.target == null) {
			return false;
		}
		var _dPos = source.transform.position - source.target.transform.position;

		if (source.Flipped) {
			_dPos.x = -_dPos.x;
		}
		float dist_x = Mathf.Abs(_dPos.x);
		float dist_y = Mathf.Abs(_dPos.y);
		dist_x = Mathf.Sign(_dPos.x)* dist_x;
		dist_y = Mathf.Sign(_dPos.y)* dist_y;
		if (xRange.Contains (dist_x) && yRange.Contains (dist_y)) {
			return true;
		}
		return false;
	}

	static bool Trigger_Guide (int guideZoneId, int guideId)
	{
		if (HudManager.Instance.GetOpenHud (HudType.PanelGuide) != null) {
			GuideData currGuide = (HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).currGuide;
			if (currGuide == null) {
				return true;
			}
			if (currGuide != null && guideZoneId == currGuide.ZoneId && guideId <= currGuide.Id) {
				return true;
			}
		} else {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Same first-failure pattern as the hero check, but zombies also support damage, attack-mode,
	/// view-range, custom-range and life conditions.
	/// </summary>
	public static bool StateTriggerForZombie (StateTriggerData stateTriggerData, Zombie source, float delayTimeTemp)
	{
		if (delayTimeTemp <= stateTriggerData.DelayTime) {
			return false;
		}
		if (stateTriggerData.InScreen != 0) {
			if (stateTriggerData.InScreen == 1 && !Trigger_InScreen (source)) {
				return false;
			} else if (stateTriggerData.InScreen == -1 && Trigger_InScreen (source)) {
				return false;
			}
		}

		if (stateTriggerData.IsTakeDamage != 0) {
			if (stateTriggerData.IsTakeDamage == 1 && !Trigger_TakeDamage (source)) {
				return false;
			} else if (stateTriggerData.IsTakeDamage == -1 && Trigger_TakeDamage (source)) {
				return false;
			}
		}

		// Requires the zombie's current attack mode to equal the configured one, compared as ints.
		if (stateTriggerData.AttackMode != 0) {
			if ((int)source.attackMode != (int)stateTriggerData.AttackMode) {
				return false;
			}
		}

		if (stateTriggerData.HaveTarget != 0) {
			if (stateTriggerData.HaveTarget == 1 && !Trigger_GetTarget (source)) {
				return false;
			} else if (stateTriggerData.HaveTarget == -1 && Trigger_GetTarget (source)) {
				return false;
			}
		}


		// InCustomRange is the tri-state switch here and CustomRange only the radius it uses.
		if (stateTriggerData.InCustomRange != 0) {
			if (stateTriggerData.InCustomRange == 1 && !Trigger_CustomRange (source, stateTriggerData.CustomRange)) {
				return false;
			} else if (stateTriggerData.InCustomRange == -1 && Trigger_CustomRange (source, stateTriggerData.CustomRange)) {
				return false;
			}
		}

		if (stateTriggerData.InViewRange != 0) {
			if (stateTriggerData.InViewRange == 1 && !Trigger_ViewDist (source)) {
				return false;
			} else if (stateTriggerData.InViewRange == -1 && Trigger_ViewDist (source)) {
				return false;
			}
		}

		if (stateTriggerData.InAttackRange != 0) {
			if (stateTriggerData.InAttackRange == 1 && !Trigger_AttackDist (source)) {
				return false;
			} else if (stateTriggerData.InAttackRange == -1 && Trigger_AttackDist (source)) {
				return false;
			}
		}

		if (stateTriggerData.CastInRange != 0) {
			if (stateTriggerData.CastInRange == 1 && !Trigger_InRange (stateTriggerData, source)) {
				return false;
			} else if (stateTriggerData.CastInRange == -1 && Trigger_InRange (stateTriggerData, source)) {
				return false;
			}
		}

		// The life check runs when either bound is nonzero, so MinLife 0 with MaxLife 0 skips it.
		if (stateTriggerData.MinLife != 0 || stateTriggerData.MaxLife != 0) {
			if (!Trigger_Life (source, stateTriggerData.MinLife, stateTriggerData.MaxLife)) {
				return false;
			}
		}

		// Zombies use GuideZoneId -100, not 0, to skip the guide check.
		if (stateTriggerData.GuideZoneId != -100 && !Trigger_Guide (stateTriggerData.GuideZoneId, stateTriggerData.GuideId)) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Parses FromStateId as a comma list and removes this trigger from every state in allState
	/// whose id is listed, so it cannot fire again from those states.
	/// </summary>
	public static void TriggerOnce_RemoveTriggerData (StateTriggerData stateTriggerData, Zombie source)
	{
		int[] fromStateIdArray = Util.GetIntArrayFromString (stateTriggerData.FromStateId, ',');
		for (int i = 0; i < source.allState.Length; i++) {
			State fromState = source.allState [i];
			for (int j = 0; j < fromStateIdArray.Length; j++) {
				int temp = fromStateIdArray [j];
				if (fromState.stateID == temp) {
					fromState.triggerDatas.Remove (stateTriggerData);
				}
			}
		}
	}

	/// <summary>
	/// A single id is returned directly; otherwise a random value scaled by the weight sum picks a
	/// bucket. With ids [3, 5] and weights [1, 3] the sum is 4: a value below 1 picks 3, below 4
	/// picks 5. The result stays 0 when the list is empty or no bucket is reached.
	/// </summary>
	public static int StateTriggerForZombie_Probability (int[] toStateIds, float[] toStateProbabilitys)
	{
		float probabilitySum = 0;
		int resultStateId = 0;
		if (toStateIds.Length != toStateProbabilitys.Length) {
			Debug.LogError ("toStateIds do not match with the toStateProbabilitys");
		}
		if (toStateIds.Length == 0) {
			Debug.LogError ("There is no toStateId!!!");
		} else if (toStateIds.Length == 1) {
			resultStateId = toStateIds [0];
		} else {
			foreach (var probability in toStateProbabilitys) {
				probabilitySum += probability;
			}
			if (probabilitySum == 0) {
				Debug.LogError ("Probability Sum is 0!");
			}
			float randomValue = Random.value * probabilitySum;
			float currSum = 0;
			for (int i = 0; i < toStateProbabilitys.Length; i++) {
				float probability = toStateProbabilitys [i];
				currSum += probability;
				if (randomValue < currSum) {
					resultStateId = toStateIds [i];
					break;
				}
			}
		}
		return resultStateId;
	}
}
