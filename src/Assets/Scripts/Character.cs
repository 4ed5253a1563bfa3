/*
 * Implements a pooled 2D combat unit on top of SceneObject. Init resets life, physics and the life
 * bar and reads bounds from BattleScene. Each Update then ticks the can't-interrupt window and the
 * invincibility and freeze timers, runs the current State and clamps position to moveRange.
 * InitState builds State components from comma-separated ids looked up in DataManager, and
 * ChangeState switches between them. Damage flows from TakeDamage or TakeDamageByScale into life,
 * the life bar and damage text; reaching zero calls Die, which drops loot, turns off physics and
 * plays the death effect, and OnDead returns the object to its pool or destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//角色业务逻辑，非公共
public class Character : SceneObject
{
    public int id;
    public Character target;
    public int type;
    public int defenceType; //character defence type (normal, dizz..) this determines the real damage this character will receive
    public Transform weaponMount;
    public Transform weaponMountLeft;
	public List<Transform> favourWeaponPart; //weapon's part withc character's hand favor
    public bool ignoreMoveRange; //ignore move range, sleep and wakeup anim use it
    /// <summary>
    /// Update treats each edge left at 0 as having no limit. Init overwrites yMin and yMax from
    /// BattleScene.
    /// </summary>
    public Rect moveRange = new Rect(); //area this can move
    public List<LootUnit> lootUnits; //什么物品,数量,pick range
	#region LifeBar
	LifeBar _lifeBar;
	/// <summary>
	/// Lazily borrows a pooled bar and attaches it under the child named "LifeBar". Returns null
	/// when that child is missing, and the callers check for null. Heroes get the
	/// HeroLifeBarFilePath prefab, types 4 and 8 get BossLifeBarFilePath, and every other type gets
	/// LifeBarFilePath.
	/// </summary>
	public LifeBar lifeBar {
		get{
            // A bar cached for a different type value is destroyed, so the prefab that matches the
            // current type is borrowed below.
            if (_lifeBar != null && _lifeBar.type != type)
            {
                GameObject.Destroy(_lifeBar.gameObject);
                _lifeBar = null;
            }

			if(_lifeBar == null){
				Transform LifeBarMount = transform.Find("LifeBar");
				if(LifeBarMount != null){
                    if (IsHero())
                    {
                        _lifeBar = PoolManager.Instance.BorrowResource(PoolManager.HeroLifeBarFilePath).GetComponent<LifeBar>();
                    }
                    else
                    {
                        switch (type)
                        {
                            case 4:
                            case 8:
                                _lifeBar = PoolManager.Instance.BorrowResource(PoolManager.BossLifeBarFilePath).GetComponent<LifeBar>();
                                break;
                            default:
                                _lifeBar = PoolManager.Instance.BorrowResource(PoolManager.LifeBarFilePath).GetComponent<LifeBar>();
                                break;
                        }
                    }

                    Transform t = LifeBarMount.transform;
                    t.AttachChild(_lifeBar.transform, false);
                    // Recording the type lets the check at the top of the getter detect a later
                    // change of type.
                    _lifeBar.type = type;
				}
			}
			return _lifeBar;
		}
		// Assigning directly skips the lazy creation and the type check.
		set{_lifeBar = value;}
	}
	#endregion

    public Shadow shadow;
    public string hitSound;
    public string dieSound;

    protected float _flyStartPosY; //going to fly,start fly pos.y
    public float FlyStartPosY
    {
        get { return _flyStartPosY; }
        set { _flyStartPosY = value; }
    }

    Animator _animator;
    /// <summary>
    /// Found once among children and then cached; this also runs when the Animator sits on a child
    /// such as Pivot.
    /// </summary>
    public Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
    }
    /*
     * Zombie AI Status Code, Fly to Ground and so on.
     */
    public Gravity CharGravity = null;
	public DieAnimEffect DieAnimEffect = null;

    /// <summary>
    /// Seconds. While positive, UpdateCantInterruptTime forces freezeTimeScale and
    /// knockDistanceScale to 0, so Freeze yields a zero duration and Knockback returns early.
    /// </summary>
    public float cantInterruptTime; //can't be interrupt time
    protected GameObjectPool pool;
    Transform _pivot; //flip child
    public Transform Pivot
    {
        get
        {
            if (_pivot == null)
            {
                _pivot = transform.Find("Pivot");
            }
            return _pivot;
        }
    }

    public GameObject bodyRoot;
    bool _flipped;
    /// <summary>
    /// Setting goes through UpdateFlipping, which only negates the Pivot's x scale when the facing
    /// actually changes, so setting the same value twice is harmless.
    /// </summary>
    public bool Flipped
    {
        get
        {
            return _flipped;
        }

        set
        {
            UpdateFlipping(value ? Vector3.left : Vector3.right);
        }
    }


	public float moveSpeed = 1.0f; 
	public float moveSpeedScale = 1.0f;
    /// <summary>
    /// Negative products are clamped to zero, e.g. moveSpeed 2 with moveSpeedScale -0.5 gives 0.
    /// </summary>
    public float ActualMoveSpeed
    {
        get
        {
            return Mathf.Max(moveSpeed * moveSpeedScale, 0);
        }
    }

    public bool Dying = false;
    public float life = 100.0f;
    public float lifeMax = 100.0f;
    public float damageScale = 1.0f;
    /// <summary>
    /// Holds the damageScale saved when invincibility starts; Update writes it back when the timer
    /// runs out.
    /// </summary>
    float damageScaleTemp = 1.0f; //used in invincible

    public bool ignoreUpdate;
	
    /// <summary>
    /// Remaining invincible seconds. While above zero, Update forces damageScale to 0, which makes
    /// TakeDamage return false.
    /// </summary>
    float _invincibleingDuration;

    /// <summary>
    /// Remaining frozen seconds. Freezed reads it, Freeze extends it and Update counts it down.
    /// </summary>
    float _freezingDuration;
    protected List<SpriteRenderer> damageTintParts = new List<SpriteRenderer>();
    public float freezeTimeScale = 1.0f;
    public float knockDistanceScale = 1.0f;

    public bool Freezed
    {
        get
        {
            return _freezingDuration > 0;
        }
    }

    public Vector2 colliderBorder;

    public Transform hitEffectPos; //挨打特效挂节点的位置
    public Transform headEffectpos; //头顶特效挂节点的位置
    public Transform footEffectpos; //脚底特效挂节点的位置

    /// <summary>
    /// Filled by InitState from the State components on stateRoot; ChangeState searches this array.
    /// </summary>
    public State[] allState;
    public Transform stateRoot;
    public State currState;
    public int lastStateId = 0;
    /// <summary>
    /// The first id in the list passed to InitState.
    /// </summary>
    public int defaultState;

    public ColorScript colorScript; //角色颜色shader操作类

    public RuntimeAnimatorController animForShow;
    public RuntimeAnimatorController animForBattle;

    #region 仅主角有的统计数据
    public float m_DamageOutput, m_DamageOutputTimes;
    public float m_TakeDamage, m_TakeDamageTimes;
    #endregion

    /// <summary>
    /// Zombies that never had states built initialise themselves with a null pool, so OnDead later
    /// destroys them instead of returning them to a pool.
    /// </summary>
    private void Start()
    {
        if(IsZombie())
        {
            if (allState == null || allState.Length == 0)
                Init(null);
        }
    }

    /// <summary>
    /// object init
    /// </summary>
    /// <param name="pool"></param>
    public virtual void Init(GameObjectPool pool)
    {
        InitData();
        this.pool = pool;
        Dying = false;
        ignoreMoveRange = false;
        life = lifeMax;
        GetComponent<Collider2D>().enabled = true;
        if (GetComponent<Rigidbody2D>() != null)
        {
            GetComponent<Rigidbody2D>().isKinematic = false;
        }

        // Every UITweener on this object is switched off on each init.
        if (mTweens != null)
        {
            foreach (var v in mTweens)
            {
                v.enabled = false;
            }
        }

        animator.enabled = true;
        animator.speed = 1.0f;

        if (shadow != null)
        {
            shadow.Init(this);
        }
        // Characters with ignoreUpdate stop here. They skip the life bar, the bounds, the collider
        // border, the die effect and the can't-interrupt reset, and because the lifeBar getter is
        // not touched here, no bar is borrowed here for them.
        if (ignoreUpdate)
        {
            return;
        }
        if (lifeBar != null)
        {
            lifeBar.Init(defenceType);
        }

        if (BattleScene.Instance != null)
        {
            // Only the y bounds come from the scene; the x bounds keep their serialized values,
            // where 0 means no limit.
            moveRange.yMin = BattleScene.Instance.moveRangeYMin;
            moveRange.yMax = BattleScene.Instance.moveRangeYMax;
            // In endless levels zombies take the hero's whole Rect. Rect is a struct, so this
            // copies the values at init time rather than tracking later changes to the hero's
            // bounds.
            if (BattleScene.Instance.levelData.Type == (int)Level_Type.Level_Endless && IsZombie())
            {
                moveRange = BattleScene.Instance.hero.moveRange;
            }
        }
        // Cached half-extents used by GetRealDistance on other characters.
        colliderBorder = ColliderSize();
        if (DieAnimEffect != null)
        {
			DieAnimEffect.Init(this);
        }
        cantInterruptTime = 0;
        BCantInterruptTime = false;
    }

    public virtual void InitData()
    {
        //to override
    }

    /// <summary>
    /// Does nothing when no show controller is assigned; CharacterAnimGuide uses this, while
    /// SetBattleAnim below restores the battle controller.
    /// </summary>
    public void SetShowAnim()
    {
        if (animForShow != null)
        {
            animator.runtimeAnimatorController = animForShow;
            animator.enabled = true;
        }
    }

    public virtual void SetBattleAnim()
    {
        if (animForBattle != null)
        {
            animator.runtimeAnimatorController = animForBattle;
            animator.enabled = true;
        }
    }

    /// <summary>
    /// Builds the state machine from comma-separated ids, for example "3,5". Each id's StateData
    /// names a State class, which is added as a component on a fresh stateRoot child. Each
    /// trigger's FromStateId list, for example "3,5", appends that trigger to every state whose id
    /// appears in it. An empty StateId returns without touching the existing states.
    /// </summary>
    public void InitState(string StateId, string StateTriggers)
    {
        if (string.IsNullOrEmpty(StateId))
        {
            return;
        }

        if (currState != null)
        {
            currState.Exit();
        }
        if (stateRoot != null)
        {
            // Destroy is deferred, but the new root is a separate GameObject, so GetComponents
            // below only sees the new states.
            Destroy(stateRoot.gameObject);
        }

        stateRoot = new GameObject().transform;
        stateRoot.parent = transform;
        stateRoot.name = "stateRoot";

        int[] StatesIds = Util.GetIntArrayFromString(StateId, ',');
        foreach (int Id in StatesIds)
        {
            StateData d = DataManager.States.GetObject(Id);
            // The data's ClassName decides which State subclass is added.
            State state = stateRoot.gameObject.AddComponent(Type.GetType(d.ClassName)) as State;
            state.Init(d, this);
        }

        allState = stateRoot.gameObject.GetComponents<State>();
        if (!string.IsNullOrEmpty(StateTriggers))
        {
            int[] StateTriggerIds = Util.GetIntArrayFromString(StateTriggers, ',');
            for (int i = 0; i < StateTriggerIds.Length; i++)
            {
                StateTriggerData triggerData = DataManager.StatesTriggers.GetObject(StateTriggerIds[i]);
                int[] FromStateId = Util.GetIntArrayFromString(triggerData.FromStateId, ',');
                foreach (State state in allState)
                {
                    foreach (int stateId in FromStateId)
                    {
                        if (state.stateID == stateId)
                        {
                            state.triggerDatas.Add(triggerData);
                        }
                    }
                }
            }
        }

        // The first listed id becomes the default. If several states share that id, each one is
        // entered in turn and the last becomes currState.
        defaultState = StatesIds[0];
        foreach (State state in allState)
        {
            if (state.stateID == defaultState)
            {
                currState = state;
                currState.Enter();
            }
        }
    }

    /// <summary>
    /// Only the sign of moveDir.x matters, and an x of 0 keeps the current facing. _flipped guards
    /// against negating the Pivot's scale twice for the same direction.
    /// </summary>
    public virtual void UpdateFlipping(Vector3 moveDir)
    {
        Vector3 scale = Pivot.localScale;
        if (moveDir.x < 0 && !_flipped)
        {
            _flipped = true;
            scale.x = -scale.x;
        }
        else if (moveDir.x > 0 && _flipped)
        {
            _flipped = false;
            scale.x = -scale.x;
        }
        this.Pivot.localScale = scale;
    }

    /// <summary>
    /// The order matters. ignoreUpdate and Dying stop everything. The interrupt window and
    /// invincibility tick next. A frozen frame returns before the state logic and the bounds clamp,
    /// so the character neither acts nor gets clamped while frozen.
    /// </summary>
    protected override void Update()
    {
        if (ignoreUpdate)
        {
            return;
        }
        if (Dying)
        {
            return;
        }

        base.Update();
        UpdateCantInterruptTime();

        // Apply invincible
        if (_invincibleingDuration > 0)
        {
            damageScale = 0;
            _invincibleingDuration -= Time.deltaTime;
            // On expiry the saved damageScale comes back and the resurrection prefab is removed.
            if (_invincibleingDuration <= 0)
            {
                // Restore to normal scale
                damageScale = damageScaleTemp;
                DestroyExtraPrefab(PoolManager.ResurrectionFilePath);
            }
        }

        // Apply freezing
        if (Freezed)
        {
            _freezingDuration -= Time.deltaTime;
            
            // The last tick falls through to Freezing(false), which puts animator speed back to 1.
            if (_freezingDuration > 0)
            {
                Freezing(true);
            }
            else
            {
                Freezing(false);
            }
            return;
        }

        // Apply character state behaviour if available
        UpdateBehaviour();

        // Always apply the bound
        Vector3 _pos = transform.position;
        // An edge equal to 0 is skipped, and else-if corrects only one side per axis. For example,
        // with xMin -5 and xMax 0, x = 8 stays, because xMax counts as unset.
        if(!ignoreMoveRange)
        {
            if (moveRange.xMin != 0 && _pos.x < moveRange.xMin)
            {
                _pos.x = moveRange.xMin;
            }
            else if (moveRange.xMax != 0 && _pos.x > moveRange.xMax)
            {
                _pos.x = moveRange.xMax;
            }
            if (moveRange.yMin != 0 && _pos.y < moveRange.yMin)
            {
                _pos.y = moveRange.yMin;
            }
            else if (moveRange.yMax != 0 && _pos.y > moveRange.yMax)
            {
                _pos.y = moveRange.yMax;
            }
            transform.position = _pos;
        }
    }

    bool BCantInterruptTime = false;
    float freezeTimeScaleTemp = 0;
    float knockDistanceScaleTemp = 0;

    /// <summary>
    /// The first frame of a window saves and zeroes freezeTimeScale and knockDistanceScale, and
    /// expiry restores them. For example, cantInterruptTime 0.5 with freezeTimeScale 1 gives about
    /// 0.5 s of 0 and then 1 again. Extending cantInterruptTime mid-window does not re-save,
    /// because the flag is already set.
    /// </summary>
    protected virtual void UpdateCantInterruptTime()
    {
        if (cantInterruptTime > 0)
        {
            if (!BCantInterruptTime)
            {
                BCantInterruptTime = true;
                freezeTimeScaleTemp = freezeTimeScale;
                freezeTimeScale = 0;

                knockDistanceScaleTemp = knockDistanceScale;
                knockDistanceScale = 0;
            }

            cantInterruptTime -= Time.deltaTime;
            if (cantInterruptTime <= 0)
            {
                BCantInterruptTime = false;

                freezeTimeScale = freezeTimeScaleTemp;
                knockDistanceScale = knockDistanceScaleTemp;
            }
        }
    }

    /// <summary>
    /// Runs the current state's per-frame logic; this is only reached when the character is neither
    /// frozen nor dying.
    /// </summary>
    protected virtual void UpdateBehaviour()
    {
        if (currState != null)
        {
            currState.Execute();
        }
    }

    /// <summary>
    /// Updates the life bar.
    /// </summary>
    public virtual void UpdateLifeBar()
    {
        if (lifeBar != null)
        {
            lifeBar.UpdateLifeBar((float)life / (float)lifeMax);
        }
    }

    public void OnReversed( bool reversed)
    {
        animator.SetBool("reversed", reversed);
    }

    /// <summary>
    /// Ignored while dying or already at full life, and capped at lifeMax. For example, life 90,
    /// lifeMax 100 and a heal of 30 give 100.
    /// </summary>
    public virtual void Heal(float value)
    {
        if (Dying == true)
            return;
        if(life >= lifeMax)
        { 
            return;
        }
        life += value;
        if(life > lifeMax)
        { 
            life = lifeMax;
        }

        UpdateLifeBar();
    }

    /// <summary>
    /// Heals a fraction of lifeMax with a floor. For example, lifeMax 200, value 0.05 and min 20
    /// give max(10, 20) = 20.
    /// </summary>
    public virtual void HealByScale(float value, float min = 0)
    {
        Heal(Mathf.Max(lifeMax * value, min));
    }

    /// <summary>
    /// Removes a fraction of lifeMax scaled by damageScale. Unlike TakeDamage, it has no Dying
    /// check, no defence factor and no floor of 1. For example, lifeMax 200, 0.1 and damageScale
    /// 0.5 remove 10.
    /// </summary>
    public void TakeDamageByScale(float damageByScale, int attackType = 0, Character source = null)
    {
        life -= lifeMax * damageByScale * damageScale;

        UpdateLifeBar();
        if (life <= 0)
        {
            life = 0.0f;
            Die();
        }

        AudioManager.PlaySound(hitSound, 0.1f);
        // The number shown leaves out damageScale, so the example above displays 20.
        ShowDamage(lifeMax * damageByScale, attackType);
    }

    /// <summary>
    /// Takes the damage.
    /// </summary>
    /// <returns><c>true</c>, if damage was taken, <c>false</c> otherwise.</returns>
    /// <param name="damage">Damage.</param>
    /// <param name="attackType">Attack type.</param>
    /// <param name="source">Source.</param>
	public virtual bool TakeDamage(float damage, int attackType = 0, Character source = null)
    {
        if (Dying == true)
            return false;
        
        if (damageScale == 0)
        {
            return false;
        }

        float ratio = DataManager.GetAttackDefenceFactor(attackType, defenceType);
        if (ratio <= 0)
        {
            return false;
        }
        damage = damage * ratio;

        // Apply Character damage scale
        damage *= damageScale;

        if (damage <= 1.0f)
        {
            damage = 1.0f;
        }

        life -= damage;

        UpdateLifeBar();
        if (life <= 0.0f)
        {
            life = 0.0f;
            Die();
        }

        AudioManager.PlaySound(hitSound, 0.1f);
        ShowDamage(damage, attackType);
        return true;
    }

    /// <summary>
    /// The cast to int truncates, e.g. 19.8 shows as 19. The text appears 0.5 below headEffectpos,
    /// so that mount must be set.
    /// </summary>
    public virtual void ShowDamage(float damage, int attackType)
    {
		NewDamageText Dt = PoolManager.Instance.BorrowResource (PoolManager.DamageTextFilePath).GetComponent<NewDamageText> ();
		Dt.Init (PoolManager.Instance._resourcePool [PoolManager.DamageTextFilePath], (int)damage,headEffectpos.position - new Vector3(0,0.5f,0), NewDamageText.TextColor.W, NewDamageText.DamageType.None);

    }


    /// <summary>
    /// Reuses a child of weaponMount named by the weapon Id. Otherwise it borrows the prefab and
    /// gives it that name, so the next call finds it. Does nothing without data or a mount.
    /// </summary>
    public virtual void AttachWeapon(WeaponSimpleData weaponData)
    {
		if(weaponData == null || weaponMount == null)
			return;
		
		GameObject wp = null;
        if (weaponMount.FindChild(weaponData.Id.ToString()) != null)
        {
            wp = weaponMount.FindChild(weaponData.Id.ToString()).gameObject;
        }
        else
        {
            wp = PoolManager.Instance.BorrowResource(weaponData.PrefabPath);
            wp.name = weaponData.Id.ToString();
        }

        Transform t = wp.transform;
        weaponMount.AttachChild(t, true);

		Weapon instance = wp.GetComponent<Weapon>();
        if (instance != null)
        {
            instance.hero = this;
			instance.updateUI(weaponData, null);
        }
    }

    /// <summary>
    /// Runs once, because Dying is checked and then set. Loot and the CHARACTER_DIE broadcast only
    /// happen while the battle is not complete. Collision and physics motion are then turned off,
    /// and the die effect is played or the "dying" animator flag is set.
    /// </summary>
    public virtual void Die()
    {
		if (Dying == true)
			return;
		Dying = true;
        if (hitEffectPos != null)
        {
            hitEffectPos.SetChildActive();
        }
        if (headEffectpos != null)
        {
            headEffectpos.SetChildActive();
        }
        if (footEffectpos != null)
        {
			footEffectpos.SetChildActive();
        }

        if (!BattleScene.Instance.isComplete)
        {
			Broadcast.BroadcastMsg.Instance.Broadcast<Character> (MSG_HUD.CHARACTER_DIE.ToString (), this);

            //Generate Reward and Cash
            Vector3 _pos = transform.position;
            if(lootUnits != null && lootUnits.Count > 0)
            {
                // The scatter radius grows 0.1 per extra loot unit, e.g. 3 units give a radius of
                // 0.2.
                float lootRange = (lootUnits.Count - 1) * 0.1f;
                foreach (var v in lootUnits)
                {
                    Vector3 deter = UnityEngine.Random.insideUnitSphere * lootRange;
                    Vector3 lootPos = _pos + deter;

                    Character hero = BattleScene.Instance.hero;
                    float offSet = UnityEngine.Random.value * 0.1f;
                    // Keeps each drop inside the hero's moveRange, inset by a random margin of up
                    // to 0.1. Here edges of 0 act as real bounds, unlike in Update.
                    lootPos.y = Mathf.Clamp(lootPos.y, hero.moveRange.yMin + offSet, hero.moveRange.yMax - offSet);
                    lootPos.x = Mathf.Clamp(lootPos.x, hero.moveRange.xMin + offSet, hero.moveRange.xMax - offSet);

                    StartCoroutine(LootObj(v, lootPos));
                }
            }
        }

        AudioManager.PlaySound(dieSound, 0.1f);

        GetComponent<Collider2D>().enabled = false;
        if (GetComponent<Rigidbody2D>() != null)
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
        }

        if(CharGravity)
        {
            CharGravity.enabled = false;
        }

        if (this.DieAnimEffect != null)
        {
            // In BreakState the stored FlyStartPosY is kept; otherwise the current y is recorded
            // before the effect plays. OnDead is passed as the effect's callback.
            if(!(currState is BreakState))
            {
                FlyStartPosY = transform.position.y;
            }
			this.DieAnimEffect.PlayTest2(OnDead);
        }
		else
        {
            animator.speed = 1.0f;
            animator.SetBool("dying", true);

            //Fly to Ground
            if (currState is BreakState && (BreakState) currState)
            {
                CharGravity.Play(FlyStartPosY);
            }
        }
    }
	/// <summary>
	/// 怪物死亡掉落物体动画
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="_lootUnit">Loot unit.</param>
    protected IEnumerator LootObj(LootUnit _lootUnit, Vector3 position)
    {
        if (_lootUnit != null)
        {
            float lootRange = Mathf.Lerp(0f, 2f, _lootUnit.lootCount / 20.0f);

            for (var i = 0; i < _lootUnit.lootCount; ++i)
            {
                var lootS = _lootUnit.lootObj.GetComponent<Loot>();
                GameObject loot = null;
                // Pooled when the loot names a resourcePath; otherwise the prefab object is
                // instantiated directly.
                if (!string.IsNullOrEmpty(lootS.resourcePath))
                {
					loot = PoolManager.Instance.BorrowResource(lootS.resourcePath);

                    loot.GetComponent<Loot>().Init(PoolManager.Instance._resourcePool[lootS.resourcePath]);
                }
                else
                {
                    loot = Instantiate(_lootUnit.lootObj) as GameObject;
                }
                loot.transform.parent = BattleScene.Instance.enemiesRoot;

                // A single item lands exactly at position. Several items are jittered by up to
                // ±lootRange/2 on each axis and then clamped like in Die.
                if (_lootUnit.lootCount == 1)
                {
                    loot.transform.position = position;
                }
                else
                {
                    Vector3 lootPos = position;
                    Character hero = BattleScene.Instance.hero;

                    lootPos.y += (UnityEngine.Random.value - 0.5f) * lootRange;
                    lootPos.x += (UnityEngine.Random.value - 0.5f) * lootRange;

                    float offSet = UnityEngine.Random.value * 0.1f;
                    lootPos.y = Mathf.Clamp(lootPos.y, hero.moveRange.yMin + offSet, hero.moveRange.yMax - offSet);
                    lootPos.x = Mathf.Clamp(lootPos.x, hero.moveRange.xMin + offSet, hero.moveRange.xMax - offSet);

                    loot.transform.position = lootPos;
                }
                loot.GetComponent<Loot>().value = _lootUnit.lootValue / _lootUnit.lootCount;
                loot.SetActive(true);
                loot.GetComponent<Loot>().StartAppearAnim();
            }
        }
        // All spawning happens before this single yield, so the coroutine ends on its next step.
        yield return null;
    }

    /// <summary>
    /// Freeze the character for specify duration
    /// </summary>
    /// <remarks>Difference between freeze and stunned, stunned is a short freeze and cannot accumulate, cannot be breaked
    /// By default freeze will accumulate and cancel normal attack(attack break), this means the character attacking when hit by projectile would not be freezed, and attack projectile hit need total damage to be breaked
    /// </remarks>
    /// <param name="duration">Duration in second</param>
    public virtual bool Freeze(float duration)
    {
        if (Dying == true)
            return false;
        if (duration <= 0)
        {
            return false;
        }

        duration *= freezeTimeScale;
        // If the new freezing duration is longer than current then take it
        if (_freezingDuration < duration)
        {
            _freezingDuration = duration;
        }
        return true;
    }

    /// <summary>
    /// Called every frame while frozen, so animator speed stays 0 until the last tick sets it to 1.
    /// </summary>
    public virtual void Freezing(bool state)
    {
        if (state == true)
        {
            animator.speed = 0.0f;
        }
        else
        {
            animator.speed = 1.0f;
        }
    }

    /// <summary>
    /// A duration of 0 or below sets the remaining time to 0.01, so the next Update takes the
    /// normal expiry path. That path restores damageScale and removes the resurrection prefab.
    /// </summary>
    public virtual void Invincible(float duration)
    {
        if (Dying == true)
            return;
        if (duration <= 0)
        {
            // Destroy invincibilit immediately
            if (_invincibleingDuration > 0)
            {
                _invincibleingDuration = 0.01f;
            }
            return;
        }

        // damageScale is saved only when the character is not already invincible; otherwise the
        // forced 0 would be saved and restored.
        if (_invincibleingDuration <= 0)
        {
            damageScaleTemp = damageScale;
        }

        // If the new invincibility duration is longer than current then take it
        if (_invincibleingDuration < duration)
        {
            _invincibleingDuration = duration;
        }
    }

    /// <summary>
    /// Skipped while dying, when moveSpeed is 0, when dist is 0 or below, or while
    /// knockDistanceScale is 0. The push goes away from the hero, and leftward when the hero is to
    /// the right.
    /// </summary>
    public virtual void Knockback(float dist, Character source = null)
    {
        if (Dying == true)
            return;
        if (moveSpeed == 0.0f)
        {
            return;
        }

        if (dist <= 0.0f)
        {
            return;
        }

        if(knockDistanceScale == 0)
        {
            return;
        }

        Character hero = BattleScene.Instance.hero;
        if(hero != null)
        {
			if (hero.transform.position.x > this.transform.position.x)
            {
                dist = -dist;
            }
		}
        dist *= knockDistanceScale;
        // With the constant deceleration of 12 used in Push, v0 = sqrt(24·d) stops after d, since
        // v²/(2·12) = d. For example, d = 2 gives about 6.93, which stops after about 0.58 s.
        float _speed = Mathf.Sqrt(24 * Mathf.Abs(dist)) * Mathf.Sign(dist);
		
        // Kept so StopKnockback can stop this coroutine.
        knock = Push(_speed);
        StartCoroutine(knock) ;
    }

    public virtual void StopKnockback()
    {
        if (knock != null)
        {
            StopCoroutine(knock);
        }
    }

    IEnumerator knock;
    /// <summary>
    /// Moves by v0·deltaTime each step and slows v0 toward zero at 12 per second. The loop ends
    /// once v0 reaches zero or changes sign.
    /// </summary>
    protected virtual IEnumerator Push(float v0)
    {
        float _a = -12.0f * Mathf.Sign(v0);        
        while ((_a > 0 && v0 < 0) || (_a < 0 && v0 > 0))
        {
            float moveX = v0 * Time.deltaTime;
            transform.Translate(moveX, 0.0f, 0.0f);
            
            v0 += _a * Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
    }

	/// <summary>
	/// On Attack Call Back
	/// </summary>
    public virtual void OnAttack()
    {
    }

    /// <summary>
    /// Hands the colour and duration to colorScript when present, then waits one fixed update.
    /// </summary>
    public IEnumerator TintParts(List<SpriteRenderer> parts, Color c, float duration)
    {
		if (colorScript != null)
		{
			colorScript.AcitveShader(c, duration);
		}
        yield return new WaitForFixedUpdate();
    }

    UITweener[] _mTweens;

    UITweener[] mTweens
    {
        get
        {
            if (_mTweens == null)
            {
                _mTweens = GetComponents<UITweener>();
            }
            return _mTweens;
        }
    }

    /// <summary>
    /// Returns the first UITweener on this object whose tweenGroup matches, or null.
    /// </summary>
    public UITweener GetTweenByGroup(int tweenGroup)
    {
        if (mTweens != null)
        {
            for (int i = 0, imax = mTweens.Length; i < imax; ++i)
            {
                UITweener tween = mTweens[i];

                if (tween.tweenGroup == tweenGroup)
                {
                    return tween;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Clears the extra prefabs, resets the die effect sprite and destroys the states. Then it
    /// returns the object to the pool given to Init, or destroys it when there was none.
    /// </summary>
    public virtual void OnDead()
    {
        if (_ExtraPrefab != null)
        {
            // The keys are copied so the dictionary can change inside the loop without breaking
            // enumeration.
            List<string> Keys = new List<string>(_ExtraPrefab.Keys);

            foreach (string path in Keys)
            {
                DestroyExtraPrefab(path);
            }
            _ExtraPrefab = null;
        }
        if (GetComponentInChildren<DieAnimEffect>() != null)
        {
            GetComponentInChildren<DieAnimEffect>().ResetSprite();
        }

        if (stateRoot != null)
        {
            Destroy(stateRoot.gameObject);
        }

        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public virtual void OnStateCast()
    {
        if (currState != null)
        {
            currState.OnStateCast();
        }
    }

    public virtual void OnFinishStateCast()
    {
        if (currState != null)
        {
            currState.OnFinishStateCast();
        }
    }

    /// <summary>
    /// Ignored once dying; otherwise the spawn and its timing are delegated to a coroutine in Util.
    /// </summary>
    public virtual void AddExtraPrefab(string PrefabPath, Vector3 pos, float delayTime = 0f, float lastTime = -1f, Transform parentRoot = null, System.Action callback = null)
    {
        if (Dying == true)
            return;
        StartCoroutine(Util.CoroutineDestroyExtraPrefab(this, PrefabPath, pos, delayTime, lastTime, parentRoot, callback));
    }

    public virtual void DestroyExtraPrefab(string PrefabPath)
    {
        Util.DestroyExtraPrefab(this, PrefabPath);
    }

    /// <summary>
    /// Half-extents of the BoxCollider2D, scaled by the x scale on both axes. For example, a 2×4
    /// box at scale 1.5 gives 1.5×3.
    /// </summary>
    public virtual Vector2 ColliderSize()
    {
        BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
        Vector2 ret = boxCollider.size;
        float _mScale = transform.localScale.x;
        ret = ret * _mScale;
        ret = ret * 0.5f;
        return ret;
    }

    /// <summary>
    /// Gap from this character to the target's box edge. On each axis where the offset reaches the
    /// target's half-extent, it shrinks by that half-extent, e.g. x 5 with border 1.5 gives 3.5,
    /// while −1 stays −1. Characters in BreakState use FlyStartPosY as their y. Returns (100,0,0)
    /// when the target field is null.
    /// </summary>
    public Vector3 GetRealDistance(Character _target)
    {
		if(target == null)
			return new Vector3(100, 0, 0);
		Vector3 tatgetPos = _target.transform.position;
		Vector3 charPos = transform.position;
        if (_target.currState is BreakState)
        {
            tatgetPos.y = _target.FlyStartPosY;
        }
        if (currState is BreakState)
        {
            charPos.y = FlyStartPosY;
        }
		Vector3 ret = tatgetPos - charPos;
        if (Mathf.Abs(ret.x) >= _target.colliderBorder.x)
        {
            ret.x = (ret.x > 0 ? 1 : -1) * Mathf.Abs(_target.colliderBorder.x - Mathf.Abs(ret.x));
        }

        if (Mathf.Abs(ret.y) >= _target.colliderBorder.y)
        {
            ret.y = (ret.y > 0 ? 1 : -1) * Mathf.Abs(_target.colliderBorder.y - Mathf.Abs(ret.y));
        }
        ret.z = 0;
        return ret;
    }

    /// <summary>
    /// Does nothing when the id is already current or is not found. On a match, the old state exits
    /// before the new one enters.
    /// </summary>
    public void ChangeState(int StateID)
    {
        if (currState != null && currState.stateID == StateID)
        {
            return;
        }

        foreach (State state in allState)
        {
            if (state.stateID == StateID)
            {
                if (currState != null)
                    currState.Exit();
                currState = state;
                currState.Enter();
                return;
            }
        }
    }

    public void ChangeState(HeroState StateID)
    {
        ChangeState((int)StateID);
    }

	public virtual Character FindTarget()
	{
		return null;
	}

    #region Effect

    /// <summary>
    /// The last path segment becomes the child name, e.g. "Fx\\Hit\\Spark" gives "Spark". A child
    /// with that name is reused; otherwise the effect is borrowed and attached at a zeroed local
    /// position and rotation. Toggling active off and on runs enable logic again. Returns null
    /// while dying.
    /// </summary>
    public Transform AddHitEffect(string prefabpath, Transform parent)
    {
        if (Dying == true)
            return null;
        prefabpath = prefabpath.Replace("\\", "/");
        int last = prefabpath.LastIndexOf("/");
        int length = prefabpath.Length - last - 1;
        string name = prefabpath.Substring(last + 1, length);

        Transform effect = parent.FindChild(name);

        if (effect == null)
        {
            effect = PoolManager.Instance.BorrowResource(prefabpath).transform;

            if (effect == null)
            {
                Debug.LogError(prefabpath + " is not exist!");
                return null;
            }

            parent.AttachChild(effect,false);
            effect.name = name;
            effect.localPosition = Vector3.zero;
            effect.localRotation = Quaternion.identity;
        }

        effect.gameObject.SetActive(false);
        effect.gameObject.SetActive(true);
        return effect;
    }
    #endregion

	#region Character Type

	/// <summary>
	/// IsHero and IsOther below follow the same pattern. Start and Init use this check, and the
	/// lifeBar getter uses IsHero.
	/// </summary>
	public bool IsZombie()
	{ 
		switch(type)
		{
		case (int)CharacterType.OrdinaryZombie:
		case (int)CharacterType.BossZombie:
		case (int)CharacterType.EliteZombie:
			return true;
		default:
			return false;
		}
	}

	public bool IsHero()
	{ 
		switch(type)
		{
		case (int)CharacterType.ZhuJue:
		case (int)CharacterType.HuoBan:
			return true;
		default:
			return false;
		}
	}
	public bool IsOther()
	{ 
		switch(type)
		{
		case (int)CharacterType.Other:
			return true;
		default:
			return false;
		}
	}
	#endregion
}
