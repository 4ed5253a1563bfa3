/*
 * Keeps a partner hero standing and firing. Enter records the current weapon data and clears any
 * pending weapon-change time. Each frame it faces the target, calls HandleFireButton(-1), and
 * shows shooting from _shooting, which Exit clears.
 */
using UnityEngine;

public class PartnerAutoAttackState : State 
{
    private Hero h;

    public WeaponData currWeapon;
    public override void Enter()
    {
        base.Enter();
        h= c as Hero;
        h.heroState = HeroState.AutoAttack;
		currWeapon=h.currWeaponData;
		h.animator.SetBool("moving", false);
		if( h.currWeapon != null ){
			h.currWeapon.changeWeaponTime=0;
		}
    }

    public override void Execute()
    {

        //自动朝向
        if (h.target != null)
        {
            h.UpdateFlipping(h.target.transform.position-h.transform.position);
        }

        h.animator.SetBool("moving", false);
        h.HandleFireButton(-1, Vector3.zero);
        h.animator.SetBool("shooting", h._shooting);
       
        base.Execute();
    }
	
	public override void Exit(){

        h._shooting = false;
        h.animator.SetBool("shooting", false);
        base.Exit();
	}

    
}
