/*
 * Zombie attack hit box. Each non-zombie character it touches takes the zombie's damage times
 * damageScale, cut to an int, and an attack sound plays. Heroes are also knocked back when
 * knockBackDist is not zero. Hits are remembered until the box is disabled or Clear is called.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 伤害的碰撞盒，挂载到碰撞盒上
/// </summary>
public class Weapon_ColliderForZombie : MonoBehaviour
{
    public Zombie zombie;//武器攻击属者
    private int damage;
    public float knockBackDist;
    List<GameObject> enemyAttack = new List<GameObject>();
    public float damageScale = 1;

    public void OnTriggerEnter2D(Collider2D collider)
    {
        Character enemy = collider.gameObject.GetComponent<Character>();
        if (enemy != null && !enemyAttack.Contains(collider.gameObject) && enemy is Zombie == false)
        {
            // The cast drops the fraction; damage 15 at scale 1.5 gives 22.5, which becomes 22.
            damage = (int)(damageScale * zombie.damage);
            AudioManager.PlaySound(zombie.attackSound);
            enemy.TakeDamage(damage);
            if (enemy is Hero && knockBackDist != 0)
            {
                enemy.Knockback(knockBackDist, zombie);
            }
            enemyAttack.Add(collider.gameObject);
        }
    }

    void OnDisable()
    {
        enemyAttack.Clear();
    }

    /// <summary>
    /// Lets one activation hit the same targets again without disabling the box.
    /// </summary>
    public void Clear()
    {
        enemyAttack.Clear();
    }
}
