/*
 * Zombie enemies, plus a small inclusive Range value type. InitData loads stats from the zombie
 * data table, scaled by level when the row asks for it. Init reads that data, so InitData must
 * have set it by then. Init also sets up tinting, attribute children and the boss bars required by
 * the quest type, including random skills for endless boss stages. TakeDamage scales hits by ±30%
 * for attribute restraint, passes them to Character, and switches the zombie to Attacking. Bosses
 * fill an armor meter through AddBreakTime. When it is full, a 20-second break window opens,
 * during which Break and Knockback work on them. UpdateBehaviour counts this window down and
 * resets the meter when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public struct Range
{
	public float min;
	public float max;
	/// <summary>
	/// Both ends count, so min 1 and max 3 contain 1, 2.5 and 3.
	/// </summary>
	public bool Contains(float value)
	{
		return value >= min && value <= max;
	}
}

public class Zombie : Character
{
	public ZombieData data;

	public ZombieAttackMode attackMode;
	public float attackRangeX;
	public float attackRangeY;

	public float damage;

	public Transform bulletTransform;

	public string remainsPrefab;
	public string startChasingSound;
	public string attackSound;
	public static string lootPrefabPath = PoolManager.GoldFilePath;

	/// <summary>
	/// Multiplies the move direction in UpdateFlipping. A value of 1 keeps it as given.
	/// </summary>
	protected int isFaceLeft;

	//受击特效
	public string hitEffect;

	//护盾条
	float breakLifeTemp = 0;//每次破盾增加的护盾
	/// <summary>
	/// breakLifeTemp is the armor added so far. breakHitTime is the amount needed to fill the
	/// meter.
	/// </summary>
	int breakHitTime = 0;//总血量破盾次数

	/// <summary>
	/// Remaining armor: with breakHitTime 10 and breakLifeTemp 3.7, this gives 10 - 3 = 7.
	/// </summary>
	public int curArmor{
		get{
			return breakHitTime - (int)breakLifeTemp;
		}
	}
	/// <summary>
	/// Half-width in degrees of the random spread applied to bullets in Attack.
	/// </summary>
	public float bulletOffset = 0;

	public BossArmor armorBar;
	public float breakTime = 0;//护盾时间
	public List<ZombieSkillData> skills = new List<ZombieSkillData>();
	//boss天赋
	public List<Transform> attributes = new List<Transform>();
	public List<Transform> bossLevelPart = new List<Transform>();
	public float LevelDamageScale = 1f;

	//回血的节点
	public Transform statePos;

	public override void Init(GameObjectPool pool)
	{
		base.Init(pool);

		// The count check collects layer-9 renderers only once, so a pooled zombie that is
		// initialised again doesn't add them twice.
		if(bodyRoot != null && damageTintParts.Count == 0)
		{
			foreach(SpriteRenderer renderer in bodyRoot.transform.GetComponentsInChildren<SpriteRenderer>())
			{
				if(renderer.gameObject.layer == 9)
					damageTintParts.Add(renderer);
			}
		}

		if(colorScript != null)
		{
			colorScript.InitShader(damageTintParts, 0);
		}

		//dragon是否有地板冰块效果  加载不同的冰与shader配置
		foreach(Transform child in attributes)
		{
            TransformExtension.SetChildActive(child, defenceType.ToString());
		}

        foreach (Transform child in bossLevelPart)
        {
            TransformExtension.SetChildActive(child, data.ZombieLevel.ToString());
        }

		// Zombies that skip updates only get the moving animation. They get no boss bars, no
		// target and no flipping.
		if(ignoreUpdate){
			animator.SetBool("moving", true);
			return;
		}


		//关卡管理下面初始化Boss信息   1. 不是技能Boss关卡   2。 是技能Boss关卡针对Boss/异形初始化
		if(BattleScene.Instance != null)
		{
			if(BattleScene.Instance.quest.objectives is QuestObjective_Boss && type == (int)CharacterType.BossZombie){
				QuestObjective_Boss boss = BattleScene.Instance.quest.objectives as QuestObjective_Boss;
				if(boss.zombieId == 0 || boss.zombieId == id){
					//for 技能boss
					if(boss.target - boss.counter < 1.5f){
						if(BattleScene.Instance.levelData.Type == (int)Level_Type.Level_normal)
						{
							Warning.ShowWarning();
						}

						lifeBar.subsidiaryLifebar = BattleUIController.Instance._bossBlood;
						BattleUIController.Instance._bossBlood.ShowBossBlood(data);
						UpdateLifeBar();
						armorBar = BattleUIController.Instance._bossBlood._bossArmor;
						armorBar.ShowBossBlood(1);
						UpdateArmorBar();
					}
				}
			}else{
				//未死光 或者未全部生成 其中Boss数为0   生成boss血条
				if(BattleScene.Instance.quest.objectives is QuestObjective_Kill && (type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie))
				{
					lifeBar.subsidiaryLifebar = BattleUIController.Instance._bossBlood;
					BattleUIController.Instance._bossBlood.ShowBossBlood(data);
					UpdateLifeBar();
					armorBar = BattleUIController.Instance._bossBlood._bossArmor;
					armorBar.ShowBossBlood(1);
					UpdateArmorBar();
				}
				else if(BattleScene.Instance.quest.objectives is QuestObjective_EndLess)
				{
					QuestObjective_StageForEndless stage = BattleScene.Instance.quest.objectives_stage as QuestObjective_StageForEndless;

					//BOOS属性变化
					{
						// Endless stages scale damage and max life, refill life, and replace the
						// defence attribute with the stage's attribute.
						damage = damage * stage.levelData.DamageScale;
						lifeMax = lifeMax * stage.levelData.LifeScale;
						life = lifeMax;

						defenceType = stage.Attribute;

						foreach(Transform child in attributes)
						{
							child.SetChildActive(defenceType.ToString());
						}
						if(lifeBar != null)
						{
							lifeBar.Init(defenceType);
						}
					}

					if(stage.isBossLevel)
					{
						if(type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
						{
							// Skill count grows every 30 stages and is capped at 3: stages 0–29
							// give 1, 30–59 give 2, and 60 or more give 3.
							int num = stage.quest.currStage/30 + 1;
							if(num > 3)
								num = 3;
							skills = Util.GetRandomNumber<ZombieSkillData>(DataManager.ZombieSkills.Objects,num);
							lifeBar.subsidiaryLifebar = BattleUIController.Instance._bossBlood;
							string txt = string.Empty;
							for(int i=0;i<skills.Count;i++)
							{
								ZombieSkillData skillData = skills[i];
								switch(skillData.Id)
								{
								case 1:
									// For example, lifeMax 1000 and Param1 0.5 give 1500. Scale is
									// rebuilt from the base scale each time, so if skills 1 and 2
									// both roll, the later one's Param2 decides the size.
									lifeMax = lifeMax + lifeMax * skillData.Param1;
									life = lifeMax;
									transform.localScale = defaultlocalScale * data.PrefabScale * (1 + skillData.Param2);
									break;
								case 2:
									moveSpeed = moveSpeed * (1 + skillData.Param1);
									transform.localScale = defaultlocalScale * data.PrefabScale * (1 + skillData.Param2);
									break;
								case 3:
									damage = damage * (1 + skillData.Param1);
									break;
								case 4:
									knockDistanceScale = skillData.Param1;
									break;
								}

								txt += skillData.Name;
							}

							// The bar title is the skill names joined together, followed by the
							// zombie's own name.
							txt += data.Name;
							BattleUIController.Instance._bossBlood.ShowBossBlood(data.LifeSplit,txt,defenceType);
							UpdateLifeBar();
							armorBar = BattleUIController.Instance._bossBlood._bossArmor;
							armorBar.ShowBossBlood(1);
							UpdateArmorBar();
						}
					}
				}
			}
		}

		// Runs for every zombie that reaches this point, so the attribute children match the final
		// defenceType whichever branch ran.
		foreach(Transform child in attributes)
		{
            TransformExtension.SetChildActive(child, defenceType.ToString());
		}

		if(shadow != null)
		{
			//处理帅的投影不正确		- 2016年5月19日
			if(type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
			{
                // Bosses and elites use shadow child "2", and all others use "1".
                shadow.transform.SetChildActive("2");
			}else{
                shadow.transform.SetChildActive("1");
			}
		}
	
        if (target == null)
        {
            target = FindTarget();
        }
		
		// Only moving zombies turn to face their target at spawn.
		if(target != null && moveSpeed > 0){
			UpdateFlipping(transform.position  - target.transform.position);
		}
	}

	public override void InitData()
	{
		// Resets the flags a pooled zombie may carry over from a previous life.
		sleepFlag = false;
		Dying = false;
		data = DataManager.Zombies.GetObject(id);
		if(data == null)
			throw new UnityException("Can't find zombie data by id:" + id);

		defenceType = data.DefenceType;
		float lifeScale = 1, speedScale = 1;
		LevelDamageScale = 1;
		if(data.LevelControl)
		{
            LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
			lifeScale = levelData.LifeScale;
			LevelDamageScale = levelData.DamageScale;
			speedScale = levelData.SpeedScale;
		}
		lifeMax = data.LifeMax * lifeScale;
		damage = data.Damage * LevelDamageScale;
		moveSpeed = data.MoveSpeed * speedScale;
		type = data.Type;
		freezeTimeScale = data.FreezeTimeScale;
		knockDistanceScale = data.KnockDistanceScale;

		attackRangeX = data.AttackRangeX;
		attackRangeY = data.AttackRangeY;

		transform.localScale = defaultlocalScale * data.PrefabScale;

		hitSound = data.HurtSoundPath;
		attackSound = data.AttackSoundPath;
		dieSound = data.DieSoundPath;

		remainsPrefab = data.DieRemainsPrefab;

		startChasingSound = data.StartChastSoundPath;
		hitEffect = data.HitEffectPrefab;
		bulletOffset = data.BulletYOffset;

		// A lone gold loot entry with no value is given one piece worth the data row's Gold.
		if(lootUnits != null && lootUnits.Count == 1 && lootUnits[0].lootValue == 0 && lootUnits[0].lootObj != null && lootUnits[0].lootObj.GetComponent<Loot_Gold>() != null)
		{
			lootUnits[0].lootCount = 1;
			lootUnits[0].lootValue = data.Gold;
		}

		if(!ignoreUpdate){
			InitState(data.StateId,data.StateTriggers);
		}
		// Empties the armor meter and ends any break window left over from reuse.
		breakHitTime = data.BreakHitTime;

		breakLifeTemp = 0;
		breakTime = 0;
		ChangeColor();
		//方向状态
		isFaceLeft = 1;
		takedamageFlag = true;
	}

	/// <summary>
	/// Returns null when the battle is over or the hero is dead or inactive. Bosses and elites
	/// always lock onto the hero. Other zombies pick the nearest living, active hero or partner by
	/// distance in x and y. A tie keeps the earlier candidate, because the comparison is strict.
	/// </summary>
	public override Character FindTarget()
	{
		if(BattleScene.Instance == null || BattleScene.Instance.isComplete)
            return null;

		Character hero = BattleScene.Instance.hero;
		if (hero == null || hero.Dying || !hero.gameObject.activeSelf)
			return null;

        //boss直接锁定
        if (type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
            return hero;

		Vector3 distance = this.transform.position - hero.transform.position;
		distance.z = 0;
		float dist = distance.magnitude;

		for (int i = 0; i < BattleScene.Instance.partner.Count; ++i)
		{
			Character partner = BattleScene.Instance.partner[i];
			if (partner == null || partner.Dying || !partner.gameObject.activeSelf)
				continue;

			distance = this.transform.position - partner.transform.position;
			distance.z = 0;
			if (dist > distance.magnitude)
			{
				hero = partner;
				dist = distance.magnitude;
			}
		}

		return hero;
	}   
	private bool takedamageFlag;
	public bool sleepFlag = false;
	protected override void UpdateBehaviour()
	{
		// When the break window ends, the armor meter is emptied so AddBreakTime can fill it
		// again. The bar and tint are then restored.
		if(breakTime > 0){
			breakTime -= Time.deltaTime;
			if(breakTime <= 0){
				breakTime = 0;
				breakLifeTemp = 0;
				AddHitEffect(PoolManager.ZombieHuiDunFilePath,hitEffectPos);//惩罚护盾时间到了
				UpdateArmorBar();
				ChangeColor();
			}
		}

		base.UpdateBehaviour();
	}

	public override void UpdateFlipping(Vector3 moveDir)
	{
		moveDir *= isFaceLeft;
		base.UpdateFlipping(moveDir);
	}

	#region Attack

	public virtual void Attack(Character target)
	{
		if(Dying)
			return;
		
		if(target == null)
			return;
		
		AudioManager.PlaySound(attackSound, 0.1f, 1f);
		
		// Zombies with no bullet path hit the target directly with their damage.
		if(string.IsNullOrEmpty(data.BulletPath)){
			target.TakeDamage(damage);
			return;
		}
		GameObject bullet = PoolManager.Instance.BorrowResource(data.BulletPath);
		BattleScene.Instance.enemiesRoot.AttachChild(bullet.transform, false);

		ZombieBullet zBullet = bullet.GetComponent<ZombieBullet>();
		if(zBullet != null)
		{
			bullet.transform.position = bulletTransform.position;
			// Random spread: with bulletOffset 10 and Random.value 0.75, the bullet tilts by 5
			// degrees.
			bullet.transform.localEulerAngles = new Vector3(0, 0, (Random.value - 0.5f) * 2 * bulletOffset);
			// Bullet size follows the zombie's current scale relative to its default scale.
			bullet.transform.localScale = zBullet.defaultlocalScale* transform.localScale.x/defaultlocalScale.x;
			zBullet.damage = damage;
			zBullet.moveSpeed = new Vector2(data.BulletSpeed * (Flipped ? 1 : -1), 0);
			zBullet.maxDistance = data.BulletMaxDistance;
			zBullet.Knockback = data.BulletKnockback;
			zBullet.target = target.transform;
			zBullet._weapon = null;
			zBullet.Init(PoolManager.Instance._resourcePool[data.BulletPath]);
			zBullet.SetFlipped(Flipped);
		}
		else
		{
			Trap trap = bullet.GetComponent<Trap>();
			if(trap != null)
			{
				trap.id = 3110;
				trap.Init(PoolManager.Instance._resourcePool[data.BulletPath]);
				// Traps are set with the opposite flip to the zombie.
				trap.SetFlipped(!Flipped);
			}
		}
	}
	
	#endregion
	
	#region Take Damage 

	public override bool TakeDamage(float damage, int attackType = 0, Character source = null)
	{
		if(source != null && source.IsHero())
		{
			// Hero statistics record the damage before the restraint adjustment.
			source.m_DamageOutput+=damage;
			source.m_DamageOutputTimes++;
			(source as Hero).currWeapon.m_DamageOut+=damage;
		}

		// The parameter alternates on every hit, so the animator sees a change even on
		// back-to-back hits.
		animator.SetBool("beidaflag",takedamageFlag);
		takedamageFlag = !takedamageFlag;

		// Taken before damage, so it reports whether this is the first hit from full life.
		bool _allLife = (life == lifeMax);

		//battle_0和battle_4这个时间段Boss的受击声音是不同的
		if(type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
		{
			if(breakTime > 0)
			{
				hitSound = data.HurtSoundPath;
			}
			else
			{
				hitSound = AudioManager.BossNotBreakHitFilePath;
			}
		}else{
			hitSound = data.HurtSoundPath;
		}

		if(Util.IsAttributeRestraint(attackType, defenceType))
		{
			// With restraint, a 100 hit becomes 130. When restrained, it becomes 70.
			damage += damage * 0.3f;
			Transform hit = AddHitEffect(PoolManager.Hit_kezhiFilePath,hitEffectPos);
			if(source != null && hit != null)
			{
				// Mirrors the restraint effect when the attacker is on the side the zombie is not
				// facing.
				if(((this.transform.position  - source.transform.position).x>0).Equals(Flipped))
				{
					hit.localScale = new Vector3(-1,1,1);
				}
				else
				{
					hit.localScale = Vector3.one;
				}
			}
			hitSound = AudioManager.Hit_Kezhi;
		}
		else if(Util.IsAttributeRestraint(defenceType, attackType)){
			damage -= damage * 0.3f;
			AddExtraPrefab(PoolManager.Hit_BeiKeFilePath, Vector3.zero, 0.0f, 0.5f, hitEffectPos);
			hitSound = AudioManager.Hit_BeiKe;
		}

		if(base.TakeDamage(damage, attackType, null)){
			// Non-boss zombies switch their target to the attacker only on the first hit from full
			// life.
			if(type !=(int)CharacterType.BossZombie && type != (int)CharacterType.EliteZombie && _allLife && source != null)
				target = source;

			StartCoroutine(TintParts(damageTintParts, Color.white, 0.05f));

			if(attackMode != ZombieAttackMode.Break){        
				// A sleeping Passive or Guard zombie loses its sleep marker when woken by damage.
				// Every damaged zombie not in Break mode becomes Attacking.
				if(sleepFlag){
					if(attackMode == ZombieAttackMode.Passive  || attackMode == ZombieAttackMode.Guard)
					{DestroyExtraPrefab(PoolManager.ZombieSleepFilePath);sleepFlag=false;}
				}

				if(attackMode != ZombieAttackMode.Attacking)
				{
					attackMode = ZombieAttackMode.Attacking;
				}
			}
			return true;
		}
		return false;
	}

    #endregion

    #region BaoXiang 破盾

    public virtual void UpdateArmorBar() {
        if (armorBar != null)
        {
            // Shows remaining armor as a fraction of the full meter, for example 7 / 10 = 0.7.
            armorBar.UpdateLifeBar((float)curArmor / (float)breakHitTime,this);
        }
    }

    /// <summary>
    /// Bosses and elites respond only during a break window. Any zombie is sent into Break when t
    /// exceeds 10.
    /// </summary>
    public void AddDaoBreakTime(float t) {
        if (type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
        {
            if(breakTime <= 0)
            {
                return;
            }
        }
        if (t > 10)
        {
            Break();
        }
    }

    /// <summary>
    /// 加盾量
    /// </summary>
    /// <param name="t"></param>
    /// <returns>护盾是否已经满了</returns>
    public bool AddBreakTime(float t)
    {
        // Only bosses and elites that have an armor meter, and are not already in a break window,
        // accumulate armor.
        if (type != (int)CharacterType.BossZombie && type != (int)CharacterType.EliteZombie)
        {
            return false;
        }
        if (breakHitTime <= 0)
        {
            return false;
        }
        if (breakTime > 0)
        {
            return false;
        }

        if (attackMode != ZombieAttackMode.Break)
        {
            breakLifeTemp += t;
            UpdateArmorBar();
            // The meter counts as full when the truncated total reaches breakHitTime. It is then
            // clamped, opens a 20-second window, and enters state 101 with the break effects.
            if ((int)breakLifeTemp >= breakHitTime)
            {
                breakLifeTemp = breakHitTime;
                breakTime = 20f;
                ChangeState(101);
                UpdateArmorBar();

                ChangeColor();

                AddExtraPrefab(PoolManager.ZombieBreak3FilePath, Vector3.zero, 0.0f, 1.0f, headEffectpos);
                AddHitEffect(PoolManager.ZombiePoDunFilePath, hitEffectPos);
                if (GameRunningData.Instance.isGuide && GameRunningData.Instance.LevelId == 0 && GameRunningData.Instance.FinishedGuideZoneID.Contains(8))
                {
                    Util.OpenGuide(90);
                }
                return true;
            }
            else if ((int)breakLifeTemp == breakHitTime / 3)
            {
                AddExtraPrefab(PoolManager.ZombieBreak1FilePath, Vector3.zero, 0.0f, 1.0f, headEffectpos);
            }
            else if ((int)breakLifeTemp == breakHitTime * 2 / 3)
            {
                AddExtraPrefab(PoolManager.ZombieBreak2FilePath, Vector3.zero, 0.0f, 1.0f, headEffectpos);
            }
            return false;
        }
        else
        {
            // A zombie already in Break mode counts as full.
            return true;
        }
    } 

	#endregion
	
	#region state

	public void Break()
	{
		if(Dying)
			return;
        // Bosses and elites can only be broken inside a break window. Other zombies can be broken
        // whenever they are not dying.
        if (type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
        {
            if (breakTime <= 0)
            {
                return;
            }
        }
		ChangeState(10);
	}

	public override void Knockback(float dist, Character source = null)
	{
        // Knockback follows the same boss gate and is ignored while in Break mode.
        if (type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
        {
            if (breakTime <= 0)
            {
                return;
            }
        }
		if(attackMode == ZombieAttackMode.Break)
			return;

		base.Knockback(dist, source);
	}
	
	public override bool Freeze(float duration) 
    {
		// Freezing is ignored in Break mode so it doesn't overwrite that state's animation.
		if(attackMode == ZombieAttackMode.Break)
			return false;

		return base.Freeze(duration);
	}
	
	public override void Freezing (bool state)
	{
		if(attackMode == ZombieAttackMode.Break)
			return;

		if(state)
		{
			animator.SetBool("freezed", true);
		}
		else
		{
			animator.SetBool("freezed", false);
		}
	}

    #endregion

    #region animation and sound

    public override void Die()
    {
		// A zombie dying while in Break mode is removed from the scene's list of breaking zombies.
		if(attackMode == ZombieAttackMode.Break)
			BattleScene.Instance.currBreakZombie.Remove(this);
		// A delayed death pauses the animator and marks the zombie Dying until DieDelay finishes.
		if(data.DieDelay > 0.0f) {
			animator.speed = 0.0f;
			Dying = true;
			StartCoroutine(DieDelay(data.DieDelay));
		} else {
			base.Die();
		}

        // A boss bar is detached before hiding, so the shared boss UI is no longer tied to this
        // zombie.
        if (lifeBar.subsidiaryLifebar is BossBlood)
        {
            lifeBar.subsidiaryLifebar = null;
            lifeBar.HideBlood();
        }
        else
        {
            lifeBar.HideBlood();
        }

		RemainsPrefab();
		if(shadow != null)
		{
			// The shadow plays Die when a death animation effect is set, and Die2 otherwise.
			if(DieAnimEffect != null)
			{
				shadow.Die();
			}
			else
				shadow.Die2();
		}
    }

    //添加机械尸体

    public virtual GameObject RemainsPrefab()
    {
        if (!string.IsNullOrEmpty(remainsPrefab))
        {
            GameObject prefab = PoolManager.Instance.BorrowResource(remainsPrefab);

            if (prefab == null)
            {
                return null;
            }

            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            prefab.transform.parent = BattleScene.Instance.enemiesRoot;
            // Only one randomly chosen child of the remains is shown.
            prefab.transform.RandomOneChildActive();

            ZombieBlood remains = prefab.GetComponent<ZombieBlood>();
            BattleBaoXiang remains2 = prefab.GetComponentInChildren<BattleBaoXiang>();
            if (remains != null)
            {
                remains.Init(PoolManager.Instance._resourcePool[remainsPrefab]);
                remains.transform.localScale = remains.defaultlocalScale* transform.localScale.x/defaultlocalScale.x;
            }
            else if(remains2!= null)
            {
                // In endless levels, chest remains are handed straight back to the pool instead of
                // being set up.
                if(BattleScene.Instance.levelData.Type == (int)Level_Type.Level_Endless)
                {
                    PoolManager.Instance.ReturnResource(remainsPrefab, prefab);
                }
                else {
                    remains2.Init(PoolManager.Instance._resourcePool[remainsPrefab]);
                }
            }
            else{
                prefab.transform.localScale = Vector3.one * transform.localScale.x/defaultlocalScale.x;
            }
            return prefab;
        }
        return null;
    } 

	#endregion

	#region Misc

	public override void OnAttack()
	{
		if(target == null)
			return;

		Vector3 dist = GetRealDistance(target);
		// Melee needs the target inside both ranges. Zombies with a bullet path attack at any
		// distance.
		if(Mathf.Abs(dist.x) <= attackRangeX && Mathf.Abs(dist.y) <= attackRangeY)
           Attack(target);
		else if(!string.IsNullOrEmpty(data.BulletPath))
		{
			Attack(target);
		}
	}

	IEnumerator DieDelay(float duration)
	{
		yield return new WaitForSeconds(duration);

		// The animator is resumed, and the boss death effect is added, before the normal death
		// runs.
		Dying = false;
		animator.speed = 1.0f;
		AddExtraPrefab(PoolManager.BossDieFilePath, Vector3.zero, 0.0f, 2.0f);
		base.Die();
	}
	
	#endregion
	
	public override void ShowDamage(float damage, int attackType)
	{
		// Yellow means the attack restrains this zombie, green means it is restrained, and white
		// means neither.
		NewDamageText.TextColor color = NewDamageText.TextColor.W;
		NewDamageText.DamageType damageType = NewDamageText.DamageType.None;
		if(Util.IsAttributeRestraint(attackType, defenceType))
		{
			color = NewDamageText.TextColor.Y;
			damageType = NewDamageText.DamageType.KeZhi;
		}
		else if(Util.IsAttributeRestraint(defenceType, attackType))
		{
			color = NewDamageText.TextColor.G;
		}

		//护盾
		if(attackMode == ZombieAttackMode.Break)
		{
			damageType = NewDamageText.DamageType.BaoJi;
			if(Util.IsAttributeRestraint(attackType, defenceType))
			{
				damageType = NewDamageText.DamageType.BaoJiKeZhi;
			}
		}
		else if(breakTime > 0)
		{
			damageType = NewDamageText.DamageType.None;
			if(Util.IsAttributeRestraint(attackType, defenceType))
			{
				damageType = NewDamageText.DamageType.KeZhi;
			}
		}
		if(type == (int)CharacterType.BossZombie || type == (int)CharacterType.EliteZombie)
		{
			if(curArmor > 0)
			{
				damageType = NewDamageText.DamageType.PoDun;
				if(Util.IsAttributeRestraint(attackType, defenceType))
				{
					damageType = NewDamageText.DamageType.PoDunKeZhi;
				}
			}
		}
		//如果是梦想碎片  但是不属于武器属性的情况   不显示伤害值		- 2016年6月21日
		if(attackType < 0 || attackType > 3)
		{
			damageType = NewDamageText.DamageType.None;
		}
		NewDamageText dtext = PoolManager.Instance.BorrowResource(PoolManager.DamageTextFilePath).GetComponent<NewDamageText>();
		// The damage shown is truncated to a whole number.
		dtext.Init(PoolManager.Instance._resourcePool[PoolManager.DamageTextFilePath], (int)damage, headEffectpos.position, color, damageType);
	}

	public void ChangeColor()
	{
		Color c = Color.white;
		// A reddish tint marks the break window. Otherwise the tint parts are reset to white.
		if(breakTime > 0)
		{
			c = new Color (1.0f,0.5f,0.5f,1.0f);
		}
		foreach(SpriteRenderer sr in damageTintParts)
		{
			sr.color = c;
		}
	}
}
