/*
 * Base weapon component owned by a character. updateUI loads the weapon data and upgrades, caches
 * the cooldown, and prepares a pooled muzzle flash under a per-character root. It also resets the
 * cached damage so DamageCorrection recomputes it. Fire plays the audio and the flash, hits
 * nbZombie if one is set, then either spawns the configured bullet or resolves an instant hit. An
 * instant hit collects enemies ahead of the shooter inside a range box, sorted by forward
 * distance, and each later target takes less damage according to the piercing factor. Sniper
 * weapons draw chained lines to each hit; otherwise one straight line is drawn.
 */
using UnityEngine;
using System.Collections;
using Broadcast;
using System.Collections.Generic;
using System.Globalization;

public class Weapon : MonoBehaviour
{
    public Transform bulletPos;
    public Transform firePos;
    public Character hero;
    public WeaponSimpleData weaponData;
    protected WeaponUpgrades weaponUpgrades;
    protected Transform fireAnimator;
    public Animator animator;
    private float _cooldown;
    private string[] firesName;
    protected int fireIndex = 0;
    /// <summary>
    /// -1 marks the damage as not yet computed; DamageCorrection fills it on first use and updateUI
    /// resets it.
    /// </summary>
    protected float weaponDamage = -1;
    /// <summary>
    /// Update counts this down by frame time while it is positive, so it can end slightly below
    /// zero.
    /// </summary>
    public float changeWeaponTime = 0;
    public float m_DamageOut = 0;

    public float cooldown
    {
        get
        {
            return _cooldown;
        }
    }

    public virtual void OnEnable()
    {
        if (firePos != null)
        {
            firePos.SetChildActive(string.Empty);
        }
    }

    public virtual void updateUI(WeaponSimpleData _weaponData, WeaponUpgrades _weaponUpgrades = null)
    {
        fireIndex = 0;
        weaponData = _weaponData;
        // A null upgrade means using the owner's best upgrade for this weapon id from
        // WeaponControler.
        if(_weaponUpgrades == null)
        {
            weaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(weaponData.Id);
        }
        else
        {
            weaponUpgrades = _weaponUpgrades;
        }
        
        _cooldown = weaponData.Cooldown;
        // AddWeaponFire needs weaponData set first because it finds or names the flash object by
        // weapon id.
        AddWeaponFire();
        weaponDamage = -1;
        
        // A weapon without its own bullet spawn point spawns bullets at firePos.
        if(bulletPos == null)
        {
            bulletPos = firePos;
        }
    }

    void Update()
    {
        if (changeWeaponTime > 0)
        {
            changeWeaponTime -= Time.deltaTime;
        }
        if (animator != null && hero is Hero)
        {
            // Each frame, the owning hero animator's shooting flag is copied onto the weapon's own
            // animator.
            animator.SetBool("shooting", (hero as Hero).animator.GetBool("shooting"));
        }
    }

    public virtual void Fire()
    {
        float audio_volume = 1;
        // Companion (HuoBan) heroes play their sounds at 0.4 volume, quieter than other shooters.
        if (hero is Hero)
            audio_volume = (hero as Hero).type == (int)CharacterType.HuoBan ? 0.4f : 1;
        AudioManager.PlaySound(weaponData.FireSoundPath, 0.1f, audio_volume);
        string Bullet = weaponData.BulletPrefab;
        if (fireAnimator != null)
        {
            fireAnimator.position = firePos.position;
            fireAnimator.gameObject.SetActive(false);
            // Turning the flash off and then on restarts it from the beginning on every shot.
            fireAnimator.gameObject.SetActive(true);
            Vector3 newScale = fireAnimator.localScale;
            // Keeps the size of the flash's x scale and sets its sign from the facing; 1.5 becomes
            // -1.5 when flipped.
            newScale.x = Mathf.Abs(fireAnimator.localScale.x) * (hero.Flipped ? -1 : 1);
            fireAnimator.localScale = newScale;
        }

        // While nbZombie is set, every shot also hits it for 1.25 times the weapon damage times
        // the combo scale, on top of the normal hit resolution below.
        if (BattleUIController.Instance.nbZombie != null)
        {
            AudioManager.PlaySound(AudioManager.Breaking_NormalexplodeSoundFilePath, 1, audio_volume);
            BattleUIController.Instance.nbZombie.TakeDamage(DamageCorrection() * 1.25f * BattleScene.Instance.comboDamageScale, weaponData.AttackType, hero);
            BattleUIController.Instance.nbZombie.AddExtraPrefab(PoolManager.Hit_fly_1_aFilePath, Vector3.zero);
            if(hero is Hero && hero.type == (int)CharacterType.ZhuJue)
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
        }

        // Projectile weapons stop here. The bullet carries the damage, range, speed and effects
        // and resolves its own hits, so the instant-hit path below is skipped.
        if (!string.IsNullOrEmpty(Bullet))
        {
            Transform bullet = PoolManager.Instance.BorrowResource(Bullet).transform;
            BattleScene.Instance.enemiesRoot.AttachChild(bullet, false);
            Bullet bulletScript = bullet.GetComponent<Bullet>();
            bullet.position = bulletPos.position;
            // Random.value in 0..1 maps to a spread angle between -BulletYOffset and
            // +BulletYOffset degrees.
            bullet.localEulerAngles = new Vector3(0, 0, (Random.value - 0.5f) * 2 * weaponData.BulletYOffset);
            // The bullet scales with the shooter's size relative to its default; a shooter at 1.2
            // times its default x scale gets a bullet 1.2 times the bullet's default scale.
            bullet.localScale = bulletScript.defaultlocalScale * hero.transform.localScale.x / hero.defaultlocalScale.x;
            bulletScript.attackType = weaponData.AttackType;
            bulletScript.hitSound = weaponData.HitSoundPath;
            bulletScript.damage = DamageCorrection();
            bulletScript.maxDistance = weaponData.BulletsMaxRange;
            // Speed is positive x when facing right and negative when flipped.
            bulletScript.moveSpeed = new Vector2(weaponData.BulletsSpeed * (hero.Flipped ? -1 : 1), 0);
            bulletScript.FreezingTime = weaponData.FreezingTime;
            bulletScript.Knockback = float.Parse(weaponData.Knockback, CultureInfo.InvariantCulture);
            bulletScript.damageRange = new Vector2(weaponData.RangeX, weaponData.RangeY);
            bulletScript.SetFlipped(!hero.Flipped);
            bulletScript.HitEffectPrefab = "Prefab/Weapons/GunHit/"+weaponData.HitEffectPrefab;
            bulletScript._weapon = this;
            bulletScript.Init(PoolManager.Instance._resourcePool[Bullet]);
            BattleScene.Instance._fireCounter++;
            return;
        }

        // The sorted list orders targets by ascending key, so nearer enemies come first and take
        // the most damage.
        SortedList<float, Character> Targets = new SortedList<float, Character>();

        Character[] enemies = null;

        // A Hero shooter checks every enemy; any other shooter can only hit the battle's hero.
        if (hero is Hero)
            enemies = BattleScene.Instance.GetEnemies();
        else
            enemies = new Character[] { BattleScene.Instance.hero };

        foreach (Character enemy in enemies)
        {
            if (enemy.Dying)
                continue;
            Vector3 dir = enemy.transform.position - hero.transform.position;
            if (hero.Flipped)
            {
                // Mirroring dir.x makes forward always positive x whatever the facing, so one
                // range test covers both directions.
                dir.x = -dir.x;
            }
            float xEnemy = enemy.colliderBorder.x * enemy.transform.localScale.x;
            float yEnemy = enemy.colliderBorder.y * enemy.transform.localScale.y;
            // The shooter's border is scaled by this weapon's transform, while each enemy's border
            // uses the enemy's own scale.
            float xHero = hero.colliderBorder.x * this.transform.localScale.x;
            float yHero = hero.colliderBorder.y * this.transform.localScale.y;
            // Forward reach is RangeX plus both scaled collider borders, and vertical reach is
            // built the same way from RangeY; RangeX 5 with borders 0.5 and 0.5 gives 6.
            float xSum = weaponData.RangeX + xEnemy + xHero;
            float ySum = weaponData.RangeY + yEnemy + yHero;
            // Enemies behind the shooter are skipped before the range test and before the sniper
            // cap check.
            if (dir.x < 0)
            {
                continue;
            }
            if (dir.x <= xSum && Mathf.Abs(dir.y) <= ySum)
            {
                AudioManager.PlaySound(weaponData.HitSoundPath, 0.1f, audio_volume);
                // The key is forward distance plus a small vertical tie-break; x 3 and y 2 give
                // 3.002. SortedList.Add throws on a repeated key, so an enemy with the same key is
                // logged and left out.
                if (!Targets.ContainsKey(dir.x + dir.y * 0.001f))
                    Targets.Add(dir.x + dir.y * 0.001f, enemy);
                else
                    Debug.LogWarning("target:" + enemy.name + " already exists in the same position!");
            }
            // A sniper stops scanning once five targets are in range; enemies are scanned in
            // GetEnemies order, not by distance.
            if (weaponData.WeaponType == (int)WeaponType.Sniper && Targets.Count >= 5)
                break;
        }

        if (hero is Hero)
        {
            // Shot and hit counters are kept only for Hero shooters; a shot counts as a hit when
            // at least one target was in range.
            BattleScene.Instance._fireCounter++;
            if (Targets.Count > 0)
                BattleScene.Instance._hitCounter++;
        }

        if (weaponData.WeaponType == (int)WeaponType.Sniper)
        {
            // Each segment starts where the previous one ended, chaining from the muzzle through
            // the targets in distance order.
            Vector3 fromPos = this.firePos.position;
            foreach (KeyValuePair<float, Character> target in Targets)
            {
                if (!string.IsNullOrEmpty(weaponData.BulletLinePrefab))
                {
                    GameObject go = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
                    go.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
                    go.transform.parent = BattleScene.Instance.enemiesRoot;
                    go.transform.position = Vector3.zero;
                    Vector2 dir = target.Value.hitEffectPos.position - fromPos;
                    float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    go.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    // The x scale is distance divided by 4.3, so a distance of 8.6 gives scale 2.
                    go.transform.localScale = new Vector3(dir.magnitude / 4.3f, 1, 1);
                    go.transform.position = fromPos;
                    fromPos = target.Value.hitEffectPos.position;
                }
            }
        }

        float totalSubDamage = 0;

        foreach (KeyValuePair<float, Character> target in Targets)
        {
            // Each target takes the full damage minus the piercing loss so far, and once that
            // drops below 1 the rest are spared. With damage 100 and Piercing 0.3, the targets
            // take 100, 70, 49, then 34.3.
            float deltaDamage = DamageCorrection() - totalSubDamage;
            if (deltaDamage < 1)
                break;
            if (hero is Hero)
            {
                // Hero shooters' hits are scaled by the combo multiplier and credited to the
                // shooter; others deal plain damage with no source.
                target.Value.TakeDamage(deltaDamage * BattleScene.Instance.comboDamageScale, weaponData.AttackType, hero);
                if (hero is Hero)
                {
                    if (target.Value is Zombie)
                    {
                        float weight = 1;
                        // Break time is weighted 1.25 when the attack type counters the zombie's
                        // defence, 0.75 when the defence counters the attack, and 1 otherwise.
                        if (Util.IsAttributeRestraint(weaponData.AttackType, (target.Value as Zombie).defenceType))
                        {
                            weight = 1.25f;
                        }
                        else if (Util.IsAttributeRestraint((target.Value as Zombie).defenceType, weaponData.AttackType))
                        {
                            weight = 0.75f;
                        }
                        (target.Value as Zombie).AddBreakTime(weaponData.BreakTime * weight);
                    }
                    // Every target hit by a Hero shooter adds one combo; the nbZombie hit above
                    // adds combo only for ZhuJue.
                    BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
                }
            }
            else
                target.Value.TakeDamage(deltaDamage, weaponData.AttackType);

            if(!string.IsNullOrEmpty(weaponData.HitEffectPrefab))
            {
                Transform hitevent = target.Value.AddHitEffect("Prefab/Weapons/GunHit/" + weaponData.HitEffectPrefab, target.Value.hitEffectPos);
                if(hitevent != null)
                {
                    Vector3 dir = target.Value.transform.position - hero.transform.position;
                    // The hit effect is mirrored from which side the shooter stands on and which
                    // way the target faces.
                    if((dir.x > 0).Equals(target.Value.Flipped))
                    {
                        hitevent.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        hitevent.localScale = Vector3.one;
                    }
                }
            }
            target.Value.Freeze(weaponData.FreezingTime);
            target.Value.Knockback(float.Parse(weaponData.Knockback, CultureInfo.InvariantCulture), null);
            totalSubDamage += deltaDamage * weaponData.Piercing;
        }

        // A sniper that hit something has already drawn its chain, so it skips the straight line;
        // a sniper miss still draws it.
        if (weaponData.WeaponType == (int)WeaponType.Sniper && Targets.Count > 0)
            return;

        if (!string.IsNullOrEmpty(weaponData.BulletLinePrefab))
        {
            GameObject go = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
            go.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
            go.transform.parent = BattleScene.Instance.enemiesRoot;
            go.transform.position = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            if (hero.Flipped)
                go.transform.Rotate(0, 180, 0);
            go.transform.position = firePos.position;
            // Line length grows by 0.2 per unit of RangeX; RangeX 10 gives x scale 2.
            go.transform.localScale = new Vector3(weaponData.RangeX * 0.2f, go.transform.localScale.y);
        }
    }

    /// <summary>
    /// Caches the first positive result. Hero owners get final damage from WeaponControler with
    /// upgrades, and other owners use the upgrade's Damage. A result of 0 or below is not cached
    /// and is recomputed on every call.
    /// </summary>
    public virtual float DamageCorrection()
    {
        if (weaponDamage <= 0)
        {
            if (hero is Hero)
                weaponDamage = WeaponControler.Instance.GetCurFinalDamage(weaponData, weaponUpgrades);
            else
                weaponDamage = weaponUpgrades.Damage;
        }
        return weaponDamage;
    }

    private Transform _heroRoot;
    /// <summary>
    /// Finds a child of otherObjectRoot named after the owning character, or creates one at
    /// identity transform. Another weapon of the same character finds the same root by that name.
    /// </summary>
    public Transform heroRoot
    {
        get
        {
            if(_heroRoot == null)
            {
                _heroRoot = BattleScene.Instance.otherObjectRoot.FindChild(this.hero.name);
                if(_heroRoot == null)
                {
                    _heroRoot = new GameObject().transform;
                    BattleScene.Instance.otherObjectRoot.AttachChild(_heroRoot, false);
                    _heroRoot.name = this.hero.name;
                    _heroRoot.transform.localScale = Vector3.one;
                    _heroRoot.transform.localPosition = Vector3.zero;
                    _heroRoot.transform.localEulerAngles = Vector3.zero;
                }
            }
            return _heroRoot;
        }
    }

    public virtual void AddWeaponFire()
    {
        // Without a fire point, a scene or an owner there is nowhere to place the flash, so
        // nothing is prepared.
        if (firePos == null || BattleScene.Instance == null || hero == null)
            return;
        if(fireAnimator == null)
        {
            // Reuses a flash already under the root named with this weapon id, so switching back
            // to a weapon borrows no second copy.
            fireAnimator = heroRoot.FindChild(weaponData.Id.ToString());           

            if(fireAnimator == null)
	        {
                if(string.IsNullOrEmpty(weaponData.FirePrefabNamePath))
                {
                    Debug.LogError(weaponData.Name + "FirePrefabName is null!");
                    return;
                }

                fireAnimator = PoolManager.Instance.BorrowResource(weaponData.FirePrefabNamePath).transform;
                fireAnimator.name = weaponData.Id.ToString();
                // The flash is attached under firePos and then moved under heroRoot; Fire puts it
                // back at firePos on every shot.
                firePos.AttachChild(fireAnimator, false);
 
                fireAnimator.localScale = Vector3.one;
                fireAnimator.parent = heroRoot;
                fireAnimator.localEulerAngles = Vector3.zero;
	        }
        }
        // The flash starts hidden and is shown only by Fire.
        fireAnimator.gameObject.SetActive(false);
    }
}
