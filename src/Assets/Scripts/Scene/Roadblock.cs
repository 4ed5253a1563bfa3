/*
 * A destructible obstacle character loads its stats from zombie data by id. Its attack hits every
 * non-dying enemy and the hero inside an axis-aligned box around it. The "hit" animator trigger
 * plays only when the base damage call reports success, and death also hides its life bar.
 */
using UnityEngine;

public class Roadblock : Character
{
    public ZombieData data;
    public float damageScaleForHero = 0;

    public override void InitData()
    {
        data = DataManager.Zombies.GetObject(id);
        if(data == null)
        {
            throw new UnityException("Can't find zombie data by id:" + id);
        }
        defenceType = data.DefenceType;

        float lifeScale = 1;
        // Life scales with the level only inside a battle and only for data marked LevelControl.
        // For example, LifeMax 200 with LifeScale 1.5 gives 300.
        if (BattleScene.Instance != null && data.LevelControl)
        {
            lifeScale = BattleScene.Instance.levelData.LifeScale;
        }
        lifeMax = data.LifeMax * lifeScale;

        hitSound = data.HurtSoundPath;
        dieSound = data.DieSoundPath;
        transform.localScale = defaultlocalScale * data.PrefabScale;

        knockDistanceScale = data.KnockDistanceScale;
    }

    public override bool TakeDamage(float damage, int attackType = 0, Character source = null)
    {
        if (base.TakeDamage(damage, attackType, source))
        {
            animator.SetTrigger("hit");
            return true;
        }

        return false;
    }

    public override void OnAttack()
    {
        AudioManager.PlaySound(hitSound);
        // A zero or negative range on either axis reduces the attack to its sound.
        if (data.AttackRangeX <= 0 || data.AttackRangeY <= 0)
            return;

        Character[] enemies = BattleScene.Instance.GetEnemies();
        foreach (Character enemy in enemies)
        {
            if (enemy.Dying)
                continue;
            Vector3 sub = enemy.transform.position - transform.position;
            // This is a box test. With AttackRangeX 2 and AttackRangeY 0.5, an enemy 1.5 right and
            // 0.3 up is hit, but one 0.6 up is not.
            if (Mathf.Abs(sub.x) <= data.AttackRangeX && Mathf.Abs(sub.y) <= data.AttackRangeY)
            {
                enemy.TakeDamage(data.Damage);
            }
        }

        Hero hero = BattleScene.Instance.GetHero();
        Vector3 subHero = hero.transform.position - transform.position;
        if (Mathf.Abs(subHero.x) <= data.AttackRangeX && Mathf.Abs(subHero.y) <= data.AttackRangeY)
        {
            // A positive damageScaleForHero makes the hero take scaled damage instead of the flat
            // data damage.
            if(damageScaleForHero > 0)
            {
                hero.TakeDamageByScale(damageScaleForHero);
            }
            else
            {
                hero.TakeDamage(data.Damage);
            }
        }
    }

    public override void Die()
    {
        base.Die();
        if(lifeBar != null)
        {
            lifeBar.HideBlood();
        }
    }
}
