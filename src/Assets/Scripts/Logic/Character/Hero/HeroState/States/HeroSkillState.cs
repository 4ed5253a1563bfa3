/*
 * Starts the hero's skill1 attack after calling ChangeToDao(true). Enter takes the cooldown from
 * the UI, sets damageScale to 0, and fills enemies with every live enemy inside DamageRange. Exit
 * restores damage, clears skill1 and resets the simulated Fire axis.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillState : State
{
    public Vector2 DamageRange = new Vector2(2, 1);
    private Hero h;
    private Zombie[] breakZombie;
    public List<Character> enemies = new List<Character>();

    public override void Enter()
    {
        base.Enter();
        _coolDown = BattleUIController.Instance.DaZhao_DaoCooldown;

        h = c as Hero;
        h.ChangeToDao(true);
        h.heroState = HeroState.DaoSkill;
        
        h.animator.SetBool("skill1", true);
        h.animator.SetBool("moving", false);
        h.damageScale = 0;
        

        enemies.Clear();

        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {

            if (enemy.Dying) continue;
            Vector3 deltaPos = enemy.transform.position - h.transform.position;

            // The area is a box, not a circle. With the default (2, 1), an enemy 1.5 off in X and
            // 0.8 in Y is kept, while one 0.5 off in X and 1.2 in Y is not. The list is filled
            // only in Enter.
            if (Mathf.Abs(deltaPos.x) <= DamageRange.x && Mathf.Abs(deltaPos.y) <= DamageRange.y)
            {
                enemies.Add(enemy);
            }
        }

        AudioManager.PlaySound(h.heroData.Skill1Sound,0.1f);
        
    }

 
    public override void Execute()
    {
        base.Execute();
    }
	
    public override void Exit()
    {
        base.Exit();

        h.animator.SetBool("skill1",false);
		SimInput.SetAxis("Fire",0);
		h.damageScale = 1;
    }
}
