/*
 * Melee hit box for a hero. Each character it touches is passed once to the hero's ColliderAttack:
 * with stage -1 during a DaoSkill, or with the melee state's current stage otherwise. The hit list
 * clears when the box is disabled, so the next swing can hit the same targets again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 伤害的碰撞盒，挂载到碰撞盒上
/// </summary>
public class Weapon_Collider : MonoBehaviour
{
    public Hero hero;//武器攻击属者
    public float damageScale;
    List<GameObject> enemyAttack = new List<GameObject>();

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (!(BattleScene.Instance.hero is Hero))
            return;

        Character enemy = collider.gameObject.GetComponent<Character>();
        if (enemy != null && !enemyAttack.Contains(collider.gameObject))
        {
            if(BattleScene.Instance.GetHero().heroState == HeroState.DaoSkill)
            {
                hero.ColliderAttack(enemy,-1,damageScale);
            }
            else if (hero.currState is HeroMeleeAttackState)
            {
                hero.ColliderAttack(enemy, (hero.currState as HeroMeleeAttackState).GetWhichState(), damageScale);
            }

            
            // A touched object is recorded even when neither branch attacked, so it cannot be hit
            // later in the same activation.
            enemyAttack.Add(collider.gameObject);
        }
    }

    void OnDisable()
    {
        enemyAttack.Clear();
    }
}
