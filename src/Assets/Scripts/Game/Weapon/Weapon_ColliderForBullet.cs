/*
 * Bullet hit box that passes each newly touched character once to its bullet's OnDamage. The
 * source is the firing weapon's owner, or null when the bullet has no weapon. Hits are forgotten
 * when the box is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 伤害的碰撞盒，挂载到碰撞盒上
/// </summary>
public class Weapon_ColliderForBullet : MonoBehaviour
{
    public Bullet bullet;//武器攻击属者
    List<GameObject> enemyAttack = new List<GameObject>();
    public float damageScale = 1;

    public void OnTriggerEnter2D(Collider2D collider)
    {
        Character enemy = collider.gameObject.GetComponent<Character>();
        if (enemy != null && !enemyAttack.Contains(collider.gameObject))
        {
            Character source = null;
            if (bullet._weapon != null)
            {
                source = bullet._weapon.hero;
            }
            bullet.OnDamage(enemy, damageScale, source);
            enemyAttack.Add(collider.gameObject);
        }
    }

    void OnDisable()
    {
        enemyAttack.Clear();
    }
}
