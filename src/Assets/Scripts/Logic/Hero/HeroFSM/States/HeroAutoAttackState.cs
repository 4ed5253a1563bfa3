/*
 * Fires the current weapon automatically for a fixed time, then returns to Other. Weapon type 0
 * fires for 2 seconds for original ID 1 and 3 seconds otherwise, type 4 leaves at once, and all
 * other types fire for 2 seconds.
 */
using UnityEngine;

public class HeroAutoAttackState : State
{
    protected Hero h;

    public float _DurationTemp=0;
    public float Duration=0;

	public WeaponData currWeapon;

    public override void Enter()
    {
        base.Enter();
        h = c as Hero;
        h.heroState = HeroState.AutoAttack;
        if(h.currWeaponData.WeaponType==0)
		{
			switch(Util.GetOriginalID(h.id)){
				case 1:
					Duration=2;
				break;
				case 2:
					Duration=3;
				break;
				default:
					Duration=3;
				break;	
			}
		}
		else{
			if(h.currWeaponData.WeaponType==4){
				h.ChangeState(HeroState.Other);
				return;
			}
			Duration=2;
		}
		_DurationTemp=0;
		h.animator.SetBool("moving", false);
        h.animator.Play("Standby_" + h.currWeaponData.AnimType);
        h.animator.SetTrigger("shootTrigger");

    }
	

    public override void Execute()
    {
        base.Execute();

		if( h.currWeapon != null && h.currWeapon.changeWeaponTime>0 ){
            h.animator.SetBool("shooting", false);
		}else{
			// Firing pauses while a weapon change is pending; lastGun is passed negated.
			h.HandleFireButton(-1 * h.lastGun, Vector3.zero);
	        h.animator.SetBool("shooting", true);
		}

        _DurationTemp+=Time.deltaTime;
        // The timer also counts during a pending change, so Duration 2 ends after just over 2
        // seconds.
        if(_DurationTemp>Duration){
            h.ChangeState(HeroState.Other);
		}
    }
	
    public override void Exit()
    {
        base.Exit();
        h.animator.SetBool("shooting", false);
        h.animator.ResetTrigger("shootTrigger");
        
    }


}
