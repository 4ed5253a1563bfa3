/*
 * A hazard is configured from zombie data by id. Once attacking is enabled, it strikes
 * immediately, then every damageInterval seconds it damages the hero and each non-dying enemy
 * inside a box around its damage centre. A trap that belongs to a Trap_Group leaves positioning
 * and removal to the group. A standalone trap may snap to the hero and returns itself to its pool.
 */
using UnityEngine;

public class Trap : SceneObject
{

    public int id;
    public float attackRangeX;
    public float attackRangeY;

    public float damageToHero;
    public float damageToZombie;

    /// <summary>
    /// These are working copies: the level-scaled damage and the running countdown. The public
    /// values stay the base that every reset starts from.
    /// </summary>
    protected float _damageToHero;
    protected float _damageToZombie;

    public Animator animator;
    public int AttackType;
    public Transform center;
    protected Transform _currDamageCenter;

    public float damageInterval = 0;
    protected float _damageInterval;

    protected string appearSoundFilePath;
    protected string attackSoundFilePath;

    protected bool _canAttack = false;

    protected GameObjectPool pool;

    public bool flipped;

    public float maxPosY = 0f;
    public float minPosY = -1.9f;

    public Trap_Group trap_Group;

    /// <summary>
    /// SetFlipped mirrors each of these pivots.
    /// </summary>
    public Transform[] _pivot = new Transform[1];

    void Start()
    {
        // Start also loads data, so a trap placed in a scene without Init still gets its values.
        // Pooled traps load again in Init.
        InitData();
    }

    public virtual void Init(GameObjectPool pool)
    {
        this.pool = pool;
        InitData();
    }

    protected virtual void InitData()
    {
        ZombieData data = DataManager.Zombies.GetObject(id);
        if (data == null)
        {
            throw new UnityException("Can't find trap data");
        }

        attackRangeX = data.AttackRangeX;
        attackRangeY = data.AttackRangeY;
        damageInterval = data.AttackInterval;
        // The attack type is fixed at 10 whatever the data says.
        AttackType = 10;
        damageToHero = data.Damage;
        // Damage to zombies is read from the data's BulletSpeed field.
        damageToZombie = data.BulletSpeed;

        appearSoundFilePath = data.StartChastSoundPath;
        attackSoundFilePath = data.AttackSoundPath;

        float damageScale = 1;
        // Only LevelControl data scales with the level. For example, Damage 50 with DamageScale 2
        // gives 100 to the hero.
        if (BattleScene.Instance != null && data.LevelControl)
        {
            damageScale = BattleScene.Instance.levelData.DamageScale;
        }

        // Only standalone traps position themselves, because a group places its own root.
        if (trap_Group == null)
        {
            // A MoveSpeed of exactly 1 means spawn at the hero's position. Either way y is
            // clamped, so with the default limits a y of -2.5 becomes -1.9 and 0.5 becomes 0.
            bool isFollowHero = data.MoveSpeed == 1;
            Vector3 pos = transform.position;
            if (isFollowHero)
            {
                pos.x = BattleScene.Instance.hero.transform.position.x;
                pos.y = BattleScene.Instance.hero.transform.position.y;            
            }

            pos.y = Mathf.Clamp(pos.y, minPosY, maxPosY);
            transform.position = pos;
        }

        transform.localScale = defaultlocalScale * data.PrefabScale;

        _damageInterval = damageInterval;
        _damageToHero = damageToHero * damageScale;
        _damageToZombie = damageToZombie * damageScale;

        _currDamageCenter = center;
    }

    protected override void Update()
    {
        if (!_canAttack)
            return;
        // A zero or negative interval leaves only the immediate strike from OnCanAttack.
        if (damageInterval <= 0)
        {
            return;
        }
        _damageInterval -= Time.deltaTime;
        // With an interval of 1.5, later attacks come about every 1.5 s. The countdown resets to
        // the full interval instead of carrying the overshoot.
        if (_damageInterval < 0)
        {
            OnAttack();
            _damageInterval = damageInterval;
        }
    }

    public virtual void OnAttack()
    {
        if (BattleScene.Instance.isComplete)
            return;
        Character hero = BattleScene.Instance.hero;
        if (hero == null)
            return;
        Vector3 sub = hero.transform.position - _currDamageCenter.position;
        if (Mathf.Abs(sub.x) <= attackRangeX && Mathf.Abs(sub.y) <= attackRangeY)
        {
            hero.TakeDamage(_damageToHero);
        }

        Character[] enemies = BattleScene.Instance.GetEnemies();
        foreach (Character enemy in enemies)
        {
            if (enemy.Dying)
                continue;
            Vector3 subTmp = enemy.transform.position - _currDamageCenter.position;
            if (Mathf.Abs(subTmp.x) <= attackRangeX && Mathf.Abs(subTmp.y) <= attackRangeY)
            {
                float damageToEnemy = _damageToZombie;
                // Cats and monkeys take 8% of the zombie damage scale, so 0.5 becomes 0.04.
                if(enemy.type == (int)CharacterType.cat || enemy.type == (int)CharacterType.monkey)
                {
                    damageToEnemy = damageToEnemy * 0.08f;
                }
                enemy.TakeDamageByScale(damageToEnemy, AttackType);
                
            }
        }

        // A trap with no attack sound path stays silent.
        if(attackSoundFilePath != null)
        {
            AudioManager.PlaySound(attackSoundFilePath);
        }
    }

    public virtual void OnDead()
    {
        // Group members hand removal to the group, which returns or destroys the whole group
        // object.
        if(trap_Group != null)
        {
            trap_Group.OnDead();
        }
        else
        {
            if (pool != null)
            {
                pool.Return(gameObject);
            }
            else
            {
                GameObject.Destroy(gameObject);
            }
        }
        
    }

    public virtual void OnStopAttack()
    {
        _canAttack = false;
    }

    /// <summary>
    /// Enabling attack also strikes once right away, and Update keeps the cadence from there.
    /// </summary>
    public virtual void OnCanAttack()
    {
        _canAttack = true;
        OnAttack();
    }

    public void OnFirstSound()
    {
        AudioManager.PlaySound(appearSoundFilePath);
    }

    public void SetFlipped(bool flipped)
    {
        this.flipped = flipped;
        
        foreach (Transform mpivot in _pivot)
        {
            Vector3 localScale = mpivot.localScale;
            // Flipped gives each pivot a positive x scale, unflipped a negative one.
            localScale.x = Mathf.Abs(localScale.x) * (flipped ? 1 : -1);
            mpivot.localScale = localScale;
        }
    }

    public void ShakeScreen(string amplitude)
    {
        // The amplitude string holds comma-separated floats. With fewer than four values nothing
        // shakes, and the fourth value is truncated to an int.
        float[] param = Util.GetFloatArrayFromString(amplitude, ',');
        if (param.Length >= 4)
            CameraManager.Instance.ShakeScreen(param[0], param[1], param[2], (int)param[3], true);
    }
}
