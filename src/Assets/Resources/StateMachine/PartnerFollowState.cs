/*
 * Keeps a partner hero near the main hero. Execute picks between two catch-up moves through two
 * flags: beyond 1.2 times the follow distance, the partner walks to its fixed offset, mirrored
 * with the main hero's facing; if the facings differ while no movement input is held, it steps to
 * 0.4 units from the main hero on its own vertical side. ResetToFixedPos clears both flags once
 * the partner passes its target point.
 */
using UnityEngine;

public class PartnerFollowState : State {
	Hero _h;
	bool _resetToFixedPos;
	bool _setFlipPos;
	float _defaultDist = 1f;
	public PartnerFollowState(){
		
	}
	#region implemented abstract members of State
	Character _mainHero;
	public override void Enter ()
	{
		base.Enter ();
		_h = c as Hero;
		_h.heroState = HeroState.Other;
		// The follow distance is the larger absolute component of PartnerPos1, e.g. (1.5, -0.8)
		// gives 1.5.
		_defaultDist = Mathf.Abs(_h.PartnerPos1.x) > Mathf.Abs(_h.PartnerPos1.y)?Mathf.Abs(_h.PartnerPos1.x):Mathf.Abs(_h.PartnerPos1.y);
	}

	public override void Execute ()
	{
		base.Execute ();
		_mainHero = BattleScene.Instance.hero;
		Vector3 deltaPos = _mainHero.transform.position - _h.transform.position;
		deltaPos.z = 0;
		if(_resetToFixedPos)
		{
			Vector3 fixedDeltaPos = _h.PartnerPos1;
			Vector3 _deltaPos = new Vector3(fixedDeltaPos.x * (_mainHero.Flipped?-1:1),fixedDeltaPos.y,0);
			ResetToFixedPos(_deltaPos);
			
		}
		else if(_setFlipPos)
		{
			Vector3 _dPos = _mainHero.transform.position - _h.transform.position;
			Vector3 _deltaPos = new Vector3(0,-0.4f*Mathf.Sign(_dPos.y),0);
			ResetToFixedPos(_deltaPos);
		}
		else if(Mathf.Abs(deltaPos.magnitude) > _defaultDist*1.2f)
		{
			_resetToFixedPos = true;
		}
		else if(_mainHero.Flipped != _h.Flipped && SimInput.GetAxis("Horizontal") == 0 && SimInput.GetAxis("Vertical") == 0)
		{
			_setFlipPos = true;
		}
	}
	
	private void ResetToFixedPos(Vector3 _deltaPos)
	{
		Vector3 targetPos = _mainHero.transform.position + _deltaPos;
		targetPos.x = Mathf.Clamp(targetPos.x,_mainHero.moveRange.xMin,_mainHero.moveRange.xMax);
		targetPos.y = Mathf.Clamp(targetPos.y,_mainHero.moveRange.yMin,_mainHero.moveRange.yMax);
		Vector3 deltaPos = targetPos - _h.transform.position;
		deltaPos.z = 0;
		Vector3 currPos = _h.transform.position + Time.deltaTime * _h.ActualMoveSpeed * deltaPos.normalized;
		_h.transform.position = currPos;
		_h.animator.SetBool("moving", true);
		_h.UpdateFlipping(deltaPos);
		Vector3 newDPos = targetPos - _h.transform.position;
		newDPos.z = 0;
		// A sign change on either axis means this frame's step crossed the target, so the move
		// ends and the partner copies the main hero's facing.
		if(Mathf.Sign(deltaPos.x) != Mathf.Sign(newDPos.x) || Mathf.Sign(deltaPos.y) != Mathf.Sign(newDPos.y))
		{
			_resetToFixedPos = false;
			_setFlipPos = false;
			_h.animator.SetBool("moving", false);
			_h.Flipped = _mainHero.Flipped;
		}
	}
	
	public override void Exit ()
	{
		base.Exit ();
	}
	#endregion
	
}
