/*
 * Hero weapon that adds display parts and its own damage model on top of Weapon. updateUI shows
 * the star-level part and the attack-type part under each AttributeRoot. For Dao weapons it also
 * shows the VIP buff skin. It then fixes initDamage as base weapon damage plus the hero's own
 * damage. DamageCorrection scales initDamage by level for zombie owners. Otherwise it applies the
 * battle's FightingBuff, a kill bonus for some weapon ids, and a multiplier by hero type. A second
 * pooled flash is also prepared, which BreakFire plays at the hero's head effect point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_Hero : Weapon
{
    public Transform weaponStarpart;
    public HeroData heroData;
    public float initDamage;

    Transform breakFireAnimator;

    public override void updateUI(WeaponSimpleData weaponData, WeaponUpgrades weaponUpgrades = null)
    {
        base.updateUI(weaponData, weaponUpgrades);
        if (weaponStarpart != null)
        {
            int CurrMaxStarID = Util.GetCurMaxStarID(true, weaponData.Id);
            CurrMaxStarID = Util.GetWeaponHeroLevelID(CurrMaxStarID);
                weaponStarpart.SetChildActive(CurrMaxStarID.ToString());
        }
        foreach (Transform t in AttributeRoot)
        {
            t.SetChildActive(weaponData.AttackType.ToString());
        }
        if (weaponData.WeaponType == (int)WeaponType.Dao)
        {
            ShowSkin(WeaponControler.Instance.GetVipWeaponBuffType());
            if(hero != null)
            {
                for (int i = 0; i < hero.favourWeaponPart.Count; i++)
                {
                    hero.favourWeaponPart[i].SetChildActive(WeaponControler.Instance.GetVipWeaponBuffType());
                }
            }
            
        }
        if (BattleScene.Instance != null && hero != null)
        {
            heroData = DataManager.GetBaseHeroData(hero.id);
            // The base version is called directly because the override below reads initDamage
            // itself. Since base.updateUI reset weaponDamage, this recomputes and caches the base
            // value.
            initDamage = base.DamageCorrection() + HeroControler.Instance.GetCurFinalDamage(heroData);
        }
    }

    public List<Transform> AttributeRoot = new List<Transform>();
    public List<Transform> buffRoot = new List<Transform>();
    public void ShowSkin(int which)
    {
        foreach (Transform t in buffRoot)
        {
            t.SetChildActive(which);
        }
    }

    public override float DamageCorrection()
    {
        if (hero is Zombie)
        {
            Zombie zom = hero as Zombie;
            return initDamage * zom.LevelDamageScale;
        }
        float damage = initDamage;
        // FightingBuff falls into three bands: at or below -0.1 gives 0.7x, at or above 0.3 gives
        // 1.8x, and in between gives 1 plus the buff, so 0.2 gives 1.2x.
        if (BattleScene.Instance.FightingBuff <= -0.1f)
            damage = initDamage * 0.7f;
        else if (BattleScene.Instance.FightingBuff >= 0.3f)
            damage = initDamage * 1.8f;
        else
            damage = initDamage * (1 + BattleScene.Instance.FightingBuff);
        switch (Util.GetOriginalID(weaponData.Id))
        {
            case 29:
            case 48:
            case 57:
                // For these original ids the bonus grows by 0.1 for every 50 of KillNumber;
                // KillNumber 100 gives 1.2x.
                damage *= 1 + (BattleUIController.Instance.weaponjiaBei.KillNumber / 50) * 0.1f;
                break;
        }
        // heroData is set only when updateUI ran with a scene and an owner. Main heroes then scale
        // by resurrectionDamageScale, and companions by their data's WeaponBuff.
        if(heroData.Type == (int)CharacterType.ZhuJue)
        {
            
            damage *= (hero as Hero).resurrectionDamageScale;
        }
        else if(heroData.Type == (int)CharacterType.HuoBan)
        {
            damage *= heroData.WeaponBuff;
        }
        return damage;
    }

    public override void AddWeaponFire()
    {
        base.AddWeaponFire();
        
        // Companion heroes get no break flash.
        if (firePos == null || BattleScene.Instance == null || hero == null || hero.type == (int)CharacterType.HuoBan)
            return;
        if (breakFireAnimator == null)
        {
            // The "Break_" prefix keeps this flash apart from the normal flash, which is named
            // with the bare id under the same root.
            breakFireAnimator = heroRoot.FindChild("Break_" + weaponData.Id.ToString());

            if (breakFireAnimator == null)
            {
                if (string.IsNullOrEmpty(weaponData.BreakFirePrefabNamePath))
                {
                    Debug.LogError(weaponData.Name + "BreakFirePrefabName is null!");
                    return;
                }

                breakFireAnimator = PoolManager.Instance.BorrowResource(weaponData.BreakFirePrefabNamePath).transform;
                breakFireAnimator.name = "Break_" + weaponData.Id.ToString();
                firePos.AttachChild(breakFireAnimator, false);

                breakFireAnimator.parent = heroRoot;
                breakFireAnimator.localEulerAngles = Vector3.zero;
            }
        }
        breakFireAnimator.gameObject.SetActive(false);
    }
    public void BreakFire()
    {
        if (breakFireAnimator != null)
        {            
            breakFireAnimator.gameObject.SetActive(false);
            // Turning it off and on restarts the flash. Its scale sign follows the facing, and it
            // is placed at headEffectpos rather than at firePos.
            breakFireAnimator.gameObject.SetActive(true);
            breakFireAnimator.localScale = hero.Flipped ? new Vector3(-1, 1, 1) : new Vector3(1, 1, 1);
            breakFireAnimator.position = hero.headEffectpos.position;
        }
    }
}
