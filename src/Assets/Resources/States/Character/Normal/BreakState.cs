/*
 * Knock-up state for zombies: Enter launches the character with custom gravity, registers it in
 * BattleScene's broken list and picks which attack button is highlighted for the follow-up.
 * Execute keeps the shadow at launch height, and Exit undoes the registration, animation flags and
 * shadow placement. When the cast finishes, the zombie returns to its previous state.
 */
using UnityEngine;

public class BreakState : State {
	float duration = 3;
	public float flyUpTime = 0;
	public float flyIngTime = 0;
	public float timeTemp = 0;
	public int state = 0;
	Vector2 breakV = new Vector2(1,3);
	public bool isRestraint;
	public BreakState(){
		
	}
	
	public override void Enter ()
	{
		base.Enter ();
		flyUpTime = 1;
		flyIngTime = 3;
		// The duration is 1 + 3 = 4 seconds; breakCooldown is raised to at least that and never
		// lowered here.
		duration = flyUpTime + flyIngTime;
		timeTemp = flyUpTime;
		isRestraint = false;
		
		state = 0;
		c.ignoreMoveRange = true;
		c.UpdateFlipping(BattleScene.Instance.hero.Flipped?Vector3.left:Vector3.right);
		if(BattleUIController.Instance.breakCooldown < duration)
		{
			BattleUIController.Instance.breakCooldown = duration;
		}
		(c as Zombie).attackMode = ZombieAttackMode.Break;
		AudioManager.PlaySound(AudioManager.BreakSound,0.1f,1);
		c.AddHitEffect(PoolManager.JiFeiFilePath,c.hitEffectPos);
		BattleScene.Instance.currBreakZombie.Add(c as Zombie);
		// The shadow is moved under enemiesRoot so it stays at FlyStartPosY during the flight;
		// Exit calls shadow.Init to restore it.
		c.shadow.transform.parent = BattleScene.Instance.enemiesRoot;
		c.animator.SetBool("break",true);
		c.animator.SetTrigger("breakTrigger");
		foreach (var uitween in c.gameObject.GetComponents<UITweener>()) {
			uitween.enabled = false;
		}
		c.StopKnockback ();
		c.FlyStartPosY = c.transform.position.y;
		c.CharGravity.g = -3;
		c.CharGravity.V0Del = 0.2f * (c.Flipped?-1:1);
        c.CharGravity._Drag = 0f;
		// The launch velocity is (1, 3), with x mirrored when flipped; the first callback fires
		// flyoverTrigger on the animator.
		c.CharGravity.Play(c.FlyStartPosY,new Vector2(breakV.x * (c.Flipped?-1:1),breakV.y),delegate {
			c.animator.SetTrigger("flyoverTrigger");
		},delegate {
		});
		// The primary is the button with the higher Fighting value; on a tie, button 0 stays
		// primary.
		WeaponButton primaryWeapon = BattleUIController.Instance.attackButtons[0];
		WeaponButton spareWeapon = BattleUIController.Instance.attackButtons[1];
		if(primaryWeapon.Fighting<spareWeapon.Fighting)
		{
			primaryWeapon = BattleUIController.Instance.attackButtons[1];
			spareWeapon = BattleUIController.Instance.attackButtons[0];
		}
		bool canBreakTemp = false;
		System.Collections.Generic.List<WeaponButton> restraintList = new System.Collections.Generic.List<WeaponButton>();
		System.Collections.Generic.List<WeaponButton> repressList = new System.Collections.Generic.List<WeaponButton>();
		// restraintList gets buttons where IsAttributeRestraint holds for the weapon attack type
		// over the zombie defence type; repressList gets those where it holds with the arguments
		// reversed.
		foreach (var _b in BattleUIController.Instance.attackButtons) {
			if(_b.canBreak)
			{
				canBreakTemp = true;				
			}
			if(_b.wd != null && Util.IsAttributeRestraint(_b.wd.AttackType,(c as Zombie).defenceType))
			{
				restraintList.Add(_b);
			}
			if(_b.wd != null && Util.IsAttributeRestraint((c as Zombie).defenceType,_b.wd.AttackType))
			{
				repressList.Add(_b);
			}
        }
		
		// Highlighting is reassigned only when no button already has canBreak. A restraining
		// primary gets light "1" and canBreak, otherwise the spare does. If only the primary is in
		// repressList the spare gets light "2", else the primary does; the other button is cleared
		// with canBreak false and cooldown 0.01.
		if(!canBreakTemp)
		{
			if(restraintList.Count>0)
			{
				if(restraintList.Contains(primaryWeapon))
				{
					primaryWeapon.canBreak = true;
					primaryWeapon.canBreakCoolDown =2;
					primaryWeapon.canBreakLight.SetChildActive("1");
					
					spareWeapon.canBreak = false;
					spareWeapon.canBreakCoolDown = 0.01f;
					spareWeapon.canBreakLight.SetChildActive("");
				}
				else
				{
					spareWeapon.canBreak = true;
					spareWeapon.canBreakCoolDown =2;
					spareWeapon.canBreakLight.SetChildActive("1");	
					primaryWeapon.canBreak = false;
					primaryWeapon.canBreakCoolDown = 0.01f;
					primaryWeapon.canBreakLight.SetChildActive("");
				}
			}
			else if(repressList.Count==1 && repressList.Contains(primaryWeapon))
			{
				primaryWeapon.canBreak = false;
				primaryWeapon.canBreakCoolDown =0.01f;
				primaryWeapon.canBreakLight.SetChildActive("");
				
				spareWeapon.canBreakCoolDown = 2;
				spareWeapon.canBreakLight.SetChildActive("2");
			}
            else
			{
				primaryWeapon.canBreakCoolDown = 2;
				primaryWeapon.canBreakLight.SetChildActive("2");
				
				spareWeapon.canBreak = false;
				spareWeapon.canBreakCoolDown = 0.01f;
				spareWeapon.canBreakLight.SetChildActive("");
            }
        }
	}
	
	public override void Execute ()
	{
		base.Execute ();
		c.shadow.transform.position = new Vector3(c.transform.position.x,c.FlyStartPosY,0);
	}
	
	public override void Exit ()
	{
		c.shadow.Init(c);
		c.DestroyExtraPrefab(PoolManager.ZombieBreak3FilePath);
		(c as Zombie).attackMode = ZombieAttackMode.Attacking;
		BattleScene.Instance.currBreakZombie.Remove(c as Zombie);
		c.animator.SetBool("freezed",false);
		c.animator.SetBool("break",false);
		c.ignoreMoveRange = false;
		base.Exit ();
	}

	public override void OnFinishStateCast ()
	{
		c.ChangeState(c.lastStateId);
	}
}
