/*
 * Hit box that deals a share of the hero's current weapon damage to zombies it touches. OnEnable
 * binds it to the weapon the hero holds at that moment. Each collider is damaged at most once
 * until the box is disabled. OnDamage adds one combo and applies weapon damage times damageScale,
 * 0.3 by default. It also sets a 0.3 pause time on the target's CharGravity while _firstTouchPlane
 * is false.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class Weapon_ColliderForBreak : MonoBehaviour
{
    public Weapon weapon;//武器攻击属者
    List<GameObject> enemyAttack = new List<GameObject>();
    public float damageScale = 0.3f;


    public void OnEnable()
    {
        // Rebinding on every enable follows weapon switches made between activations.
        weapon = BattleScene.Instance.GetHero().currWeapon; 
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        Character enemy = collider.gameObject.GetComponent<Character>();
        if (enemy != null && !enemyAttack.Contains(collider.gameObject))
        {
            OnDamage(enemy, damageScale, weapon.hero);
            enemyAttack.Add(collider.gameObject);
        }
    }

    void OnDisable()
    {
        enemyAttack.Clear();
    }

    /// <summary>
    /// 武器打击, 近战必须在一个碰撞盒上, 远程可以在发射子弹地方或碰撞盒或击中地方调用
    /// </summary>
    /// <param name="target">受打击角色</param>
    /// <param name="source">施加打击角色</param>
    /// <param name="damageScale"></param>
    public void OnDamage(Character target, float damageScale = 1, Character source = null)
    {
        // Only zombies are damaged; other characters are still recorded as touched but are left
        // alone.
        if(target is Zombie)
        {
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
            target.TakeDamage(weapon.DamageCorrection() * damageScale, weapon.weaponData.AttackType, source);
            if(target.CharGravity != null && !target.CharGravity._firstTouchPlane)
            {
                target.CharGravity.pauseTime = 0.3f;
            }
        }
    }
}
