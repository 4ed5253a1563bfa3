/*
 * Plays the hero's break attack unless another break began less than 5 seconds ago. Otherwise it
 * calls ChangeToDao(false), zooms the camera toward a point ahead, sets damageScale to 0 until
 * Exit, and blocks breaking on every weapon button. It also plays the skill sound. FireSuperBullet
 * fires the current weapon's BreakFire.
 */
using UnityEngine;

public class HeroBreakState : State
{
    Hero hero;
    public override void Enter()
    {
        base.Enter();
        hero = c as Hero;
        // lastBreakTime is shared through BattleScene, and a refused break leaves it unchanged.
        if (Time.time - BattleScene.Instance.lastBreakTime < 5f)
        {
            hero.ChangeState(hero.defaultState);
            return;
        }
        
        
        BattleScene.Instance.lastBreakTime = Time.time;
        hero.heroState = HeroState.Breaking;
        hero.ChangeToDao(false);
        // The zoom point is 2 units ahead in the facing direction, clamped to the camera
        // follower's X and Y ranges.
        Vector3 deltaPos=hero.Flipped? new Vector3(-2,0,0) :new Vector3(2,0,0);
        Vector3 pos=hero.transform.position+deltaPos;

        CameraFollower cf = CameraManager.Instance.CameraFollower;
        pos.x = Mathf.Clamp(pos.x, cf.rangeX.x, cf.rangeX.y);
        pos.y = Mathf.Clamp(pos.y, cf.rangeY.x, cf.rangeY.y);
        CameraManager.Instance.SlowAndZoomIn(1, pos, 1.0f, 0.4f, 2);
        hero.animator.SetBool("break", true);
        hero.damageScale = 0;
        foreach (WeaponButton wb in BattleUIController.Instance.attackButtons)
        {
            if (wb != null)
            {
                wb.canBreak = false;
                wb.canBreakCoolDown = 0.01f;
            }
        }
        AudioManager.PlaySound(hero.heroData.Skill2Sound, 0.1f);

    }

    public void FireSuperBullet()
    {
        if (hero.currWeapon != null)
            (hero.currWeapon as Weapon_Hero).BreakFire();
    }
	
    public override void Exit()
    {
        base.Exit();
		c.damageScale = 1;
		c.animator.SetBool("break", false);
    }

}
