/*
 * Auto-battle firing. On entry with a target, it switches to the strongest suitable weapon. Each
 * frame it taps a weapon button while break zombies exist, turns toward the target and fires the
 * selected slot. It does not call base.Execute, so it advances stateTime and calls CheckTrigger
 * itself and has no Duration timeout. MaxDamageWeapon works through three tiers of preference.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroAutoFireState : HeroAutoAttackState
{
    public override void Enter()
    {
        h = (Hero)c;

        //换武器
        if (h.target != null)
        {
            WeaponData newWd = MaxDamageWeapon();
            // A target requires h.currWeapon to be non-null. The loop stores in weaponIndex the
            // slot whose weapon shares an original ID with the pick; Execute then fires that slot.
            // If no slot matches, weaponIndex keeps its old value.
            if (h.currWeapon.weaponData.Id != newWd.Id)
            {
                for (int i = 0; i < h.weapons.Length; i++)
                { 
                    BattleWeapon weapon = h.weapons[i];
                    if (weapon == null || weapon.WeaponId == 0)
                        continue;
                    if (Util.GetOriginalIDEqual(weapon.WeaponId, newWd.Id))
                    {
                        h.weaponIndex = i;
                        break;
                    }
                }
                h.UpdateWeapon(newWd, false);
            }
        }

        base.Enter();
    }

    public override  void Execute()
    {
        stateTime += Time.deltaTime;

        // CheckTrigger is called for its effects; its return value is not used.
        CheckTrigger();

        //破碎怪
        if (BattleScene.Instance.currBreakZombie.Count > 0)
        {
            // While break zombies exist, the target becomes the nearest one. A button is then
            // pressed and released: the first one that can break, or else the button for the
            // current weapon.
            h.target = BattleUIController.Instance.GetNearBreakZombie();//得到最近的破碎怪物
            WeaponButton wb = null;//武器有效
            WeaponButton wb2 = null;//当前武器
            foreach (WeaponButton weaponB in BattleUIController.Instance.attackButtons)
            {
                if (weaponB.wd == null) continue;

                if (weaponB.canBreak)
                {
                    wb = weaponB;
                    break;
                }
                if (weaponB.wd.Id == h.currWeaponData.Id)
                {
                    wb2 = weaponB;
                }
            }
            if (wb == null)
            {
                wb = wb2;
            }

            wb.Press();
            wb.Release();
        }


        //自动战斗朝向
        if (h.target != null &&
            !h.target.Dying &&
            h.target.gameObject.activeSelf)
        {
            Vector3 deltaPos = h.target.transform.position - h.transform.position;
            deltaPos.z = 0;
            h.UpdateFlipping(deltaPos);
        }

        // Firing waits while a weapon change is pending or changeWeaponAmmo is set; otherwise
        // HandleFireButton gets the negated slot index.
        if (h.currWeapon != null && h.currWeapon.changeWeaponTime > 0)
        {
            h.animator.SetBool("shooting", false);
        }
        else if (h.changeWeaponAmmo)
        {
            h.animator.SetBool("shooting", false);
        }
        else
        {
            h.HandleFireButton(-1 * h.weaponIndex, Vector3.zero);
            h.animator.SetBool("shooting", true);
        }
        
        h.animator.SetBool("moving", false);

    }

    /// <summary>
    /// Weapon type 0 is never picked. Tiers are tried in order: attack types that restrain the
    /// target's defence, then matching types, then any weapon. A restraining weapon of damage 50
    /// beats a plain one of 90. At least one non-type-0 weapon must be equipped, because
    /// wdClassy[0] is read.
    /// </summary>
    WeaponData MaxDamageWeapon()
    {
        List<WeaponData> wdClassy = new List<WeaponData>();
        foreach (BattleWeapon weapon in h.weapons)
        {
            if (weapon == null || weapon.WeaponId == 0) continue;

            WeaponData wd = DataManager.GetBaseWeaponData(weapon.WeaponId);
            if (wd.WeaponType == 0) continue;

            //attackType是属性
            if (Util.IsAttributeRestraint(wd.AttackType, h.target.defenceType))
            {
                wdClassy.Add(wd);
            }
        }

        if (wdClassy.Count == 0)
        {
            foreach (BattleWeapon weapon in h.weapons)
            {
                if (weapon == null || weapon.WeaponId == 0) continue;

                WeaponData wd = DataManager.GetBaseWeaponData(weapon.WeaponId);
                if (wd.WeaponType == 0) continue;

                if (wd.AttackType == h.target.defenceType)
                {
                    wdClassy.Add(wd);
                }
            }
        }
        if (wdClassy.Count == 0)
        {
            foreach (BattleWeapon weapon in h.weapons)
            {
                if (weapon == null || weapon.WeaponId == 0) continue;

                WeaponData wd = DataManager.GetBaseWeaponData(weapon.WeaponId);
                if (wd.WeaponType == 0) continue;

                wdClassy.Add(wd);
            }
        }

        WeaponData maxDamageWd = wdClassy[0];
        foreach (WeaponData wd in wdClassy)
        {
            // The strict comparison keeps the earlier weapon on a tie.
            if (Util.CalWeaponDamage(maxDamageWd) < Util.CalWeaponDamage(wd))
            {
                maxDamageWd = wd;
            }
        }

        return maxDamageWd;
    }


    public override void Exit()
    {
        h.animator.SetBool("shooting", false);
        h.animator.SetBool("moving", false);

        base.Exit();
    }
}
