/*
 * Runs the hero's melee combo. StateChange is given a code whose tens digit is the move (used by
 * AnimMove and GetWhichState) and whose units digit is the phase: 0 normal, 1 first swing, 2
 * second swing, 3 end. styles is the combo step written to the Dao animator integer each frame. A
 * held Dao button, a press queued in phase 0, or an open Duration window lets phase 1 advance
 * styles. base.Execute runs only in phases 2 and 3.
 */
using UnityEngine;

public class HeroMeleeAttackState : State 
{
    public int currState=0;//1为第一次状态
	public bool isNextState=false;
	public bool AlwaysPress=false;
	public int styles=0;
    public float _DurationTemp = 0;
    public float Duration = 0;

	protected Hero h;

    public override void Enter()
    {
        base.Enter();
        h=(Hero)c;
        h.heroState = HeroState.MeleeAttack;

        currState = 0;
		isNextState=false;
		// AlwaysPress starts true and is cleared on the first frame the Dao button is seen up, so
		// it lasts only while the opening press is held.
		AlwaysPress=true;
        Duration=0;
        _DurationTemp=0;
        c.animator.Play("Standby_"+h.currWeaponData.AnimType);
        c.animator.SetTrigger("shootTrigger");

    }

    public override void Execute()
    {
        c.animator.SetBool("shooting", true);
        c.animator.SetBool("moving", false);
        c.animator.SetInteger("Dao",styles);

        // Duration is reset to 0 in Enter, so this timer runs only if Duration is set from
        // outside.
        if(Duration>0 && _DurationTemp<Duration){
            _DurationTemp+=Time.deltaTime;
        }
		if(AlwaysPress && !BattleUIController.Instance.daoButton._isButtonDowns){
			AlwaysPress=false;
		}
		// Phases 0 and 1 skip base.Execute entirely.
		if(currState%10==2 || currState%10==3)
        	base.Execute();

       

    }
    public override void Exit()
    {
        base.Exit();
        currState=0;
		isNextState=false;
		AlwaysPress=false;
		styles=0;
        // Exit clears the combo and leaves a 0.1 weapon cooldown.
        h._weaponCooldown = 0.1f;
        h.animator.SetBool("shooting", false);
		h.animator.SetInteger("Dao",styles);
    }

    public void AnimMove(float[] posx)
    {
		if(currState<=0){
			return;
		}

        TweenPosition twp = c.GetTweenByGroup(GetWhichState()) as TweenPosition;
        // posx is indexed by move number minus one, so move 1 uses posx[0]. The tween group is the
        // move number, and the offset is mirrored when the hero is flipped.
        Vector3 deltaPos = new Vector3(posx[GetWhichState()-1] * (c.Flipped ? -1 : 1), 0, 0);
        twp.from = c.transform.position;
        twp.to = twp.from + deltaPos;
        twp.enabled = true;
        twp.ResetToBeginning();
    }

    public virtual void StateChange(int state)
    {
        currState = state;
        switch (currState % 10)
        {
            
            case 0://普通状态
                isNextState=false;
                // Only code 10 (move 1, phase 0) resets styles to 1; other phase-0 codes keep it.
                if (state == 10)
                {
                    styles = 1;
                }
                
                break;
            case 1://近战1

				// In phase 1, styles goes up by one if the window or the hold applies, or else if
				// a press was queued in phase 0. For example, styles 1 becomes 2.
				if(_DurationTemp<Duration || AlwaysPress){
					styles++;
				}
                else if (isNextState)
                {
                    styles++;
                }
               
                break;
            case 2://近战2
                isNextState=false;
                break;
            case 3://近战结束
                isNextState=false;
                styles = 0;
                // Phase 3 zeroes styles and leaves the state for HeroState.Other.
                c.ChangeState(HeroState.Other);
                break;
        }
    }

    public int GetWhichState()
    {
        return currState / 10;
    }
    public virtual void OnDaoButtonPress()
    {
         // Presses are ignored while the hero is inactive, dying or frozen.
         if (!c.gameObject.activeSelf || c.Dying || c.Freezed) return;

        switch (currState % 10)
        {
            case 0://普通状态
                isNextState=true;
                break;
            case 1://近战1

                // In phase 1 a press adds a step only when no window or hold applies, nothing is
                // queued yet, and the combo has started (styles is not 0).
                if(_DurationTemp<Duration  || AlwaysPress){
                }
                else if(!isNextState && styles!=0){
                    styles++;
                }
                break;
        }
    }
}
