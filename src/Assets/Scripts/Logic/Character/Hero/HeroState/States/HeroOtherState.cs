/*
 * Gives the player direct control. Each frame it reads the simulated Horizontal and Vertical axes,
 * moves the hero, and mirrors moving and shooting into the animator.
 */
using UnityEngine;

public class HeroOtherState : State {
	
	private Hero h;
	public override void Enter()
    {
        base.Enter();
        h = c as Hero;
		h._shooting=false;
        h.animator.SetBool("moving", false);
        h.animator.SetBool("shooting", false);
        h.animator.ResetTrigger("shootTrigger");

		h.heroState=HeroState.Other;
    }

    public override void Execute()
    {
        base.Execute();
		
		Vector3 dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
		bool hasInput = dir.sqrMagnitude > 0;
	    dir.Normalize();
	    // Any horizontal input is pushed to a full ±1 on X after normalizing.
	    if (hasInput && dir.x != 0)
	        dir.x = Mathf.Sign(dir.x);
		
		// Holding Fire with a weapon type other than 0 slows movement to 70%.
		if( SimInput.GetAxis("Fire") != 0 && h.currWeaponData.WeaponType!=0 ){
			dir*=0.7f;
		}
		
		// Vertical speed is scaled by 0.67. Input (1, 1) normalizes to (0.707, 0.707), becomes (1,
		// 0.707), and ends as (1, 0.474).
		dir = new Vector3 (dir.x, dir.y * 0.67f, dir.z);
			Vector3 position = h.transform.position + Time.deltaTime * dir * h.ActualMoveSpeed;
        h.transform.position = position;
        h.animator.SetBool("moving", hasInput);
	

        
		// While a weapon change is pending, the shooting animation is held off.
		if( h.currWeapon != null && h.currWeapon.changeWeaponTime>0 ){
            h.animator.SetBool("shooting", false);
		}else{
            h.animator.SetBool("shooting", h._shooting);
		}
    }
	
	public override void Exit(){
		base.Exit();	
	}
}
