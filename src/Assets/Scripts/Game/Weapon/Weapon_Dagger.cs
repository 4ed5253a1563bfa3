/*
 * Melee weapon whose Fire does nothing; damage comes through ColliderAttack, called by a hit box
 * for each hit. The first overload maps a stage number to break time, knockback and hit effect.
 * The second applies damage, combo, break time, sound, effect, freeze and knockback. updateUI
 * reloads the per-stage knockback values from the weapon data's comma list.
 */
using System;
using System.Linq;
using UnityEngine;

public class Weapon_Dagger : Weapon_Hero
{
    public float[] Knockback = new float[6];
    /// <summary>
    /// Indexed by stage minus one; the sixth stage has the longest break time.
    /// </summary>
    public float[] breakTime = { 1f, 1f, 1f, 1f, 1f, 4f };
    /// <summary>
    /// Break time used for stages out of range, such as the -1 passed during a DaoSkill.
    /// </summary>
    public float breakTimeDZ = 1f;
    public override void updateUI(WeaponSimpleData weaponData, WeaponUpgrades weaponUpgrades = null)
    {
        base.updateUI(weaponData, weaponUpgrades);
        Knockback = Util.GetFloatArrayFromString(weaponData.Knockback, ',');
    }

    public void ColliderAttack(Character c,int which, float damageScale)
    {
        if (c != null)
        {
            if (c.Dying)
                return;

            float _breakTime = 0;
            float _Knockback = 0;
            // Stages from 1 to Knockback.Length use table entries, and any other stage uses
            // breakTimeDZ with no knockback. With six knockback values, stage 3 reads index 2.
            if (which < 1 || which > Knockback.Length)
            {
                _breakTime = breakTimeDZ; _Knockback = 0;
            }
            else
            {
                _breakTime = breakTime[which-1];
                _Knockback = Knockback[which - 1];
            }


            string _hit = string.Empty;

            // A zombie's own hit effect comes first and the weapon's effect is the fallback;
            // non-zombies get no effect.
            if(c is Zombie)
            {
                _hit = (c as Zombie).hitEffect;
                if(string.IsNullOrEmpty(_hit))
                {
                    _hit = weaponData.HitEffectPrefab;
                }
            }
            
            if (!string.IsNullOrEmpty(_hit))
            {
                // A comma list picks the entry at index which, not which minus one. An index
                // outside the list falls back to the first entry, so "a,b" with stage 3 or -1
                // yields "a".
                if (_hit.Contains(","))
                {
                    var effectArray = Util.GetStringArrayFromString(_hit, ',');

                    try
                    {
                        _hit = Util.GetStringArrayFromString(_hit, ',')[which];
                    }
                    catch (Exception)
                    {
                        _hit = effectArray[0];
                    }
                }
            } 
            
            ColliderAttack(c,damageScale,_breakTime,_Knockback,_hit);
        }
    }

    public override void Fire(){ }

    /// <summary>
    /// Damage is weapon damage times the given scale, then times the combo multiplier; a combo is
    /// added only for the ZhuJue hero.
    /// </summary>
    public void ColliderAttack(Character c,float _DaoDamage,float _breakTime,float _Knockback,string hit)
    {
        float totalDamage = DamageCorrection() * _DaoDamage;
        c.TakeDamage(totalDamage * BattleScene.Instance.comboDamageScale, weaponData.AttackType, hero);
        if (hero is Hero && hero.type == (int)CharacterType.ZhuJue)
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
        if (c is Zombie)
        {
            (c as Zombie).AddDaoBreakTime(_breakTime);
        }
        AudioManager.PlaySound(weaponData.HitSoundPath);
        if (!string.IsNullOrEmpty(hit))
        {
            Transform hitevent = c.AddHitEffect("Prefab/Weapons/GunHit/" + hit, c.hitEffectPos);
            if (hitevent != null)
            {
                Vector3 dir = c.transform.position - hero.transform.position;
                // The effect is mirrored from which side the attacker stands on and which way the
                // target faces, as in Weapon.Fire.
                if ((dir.x > 0).Equals(c.Flipped))
                {
                    hitevent.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    hitevent.localScale = Vector3.one;
                }
            }
        }
        c.Freeze(weaponData.FreezingTime);
        // Knockback is applied with no source character.
        c.Knockback(_Knockback, null);
    }
}
