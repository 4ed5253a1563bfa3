/*
 * Drives a hero character in battle on top of Character: it turns fire-button input into gun
 * shots, melee attacks and slot swaps, and adjusts incoming damage, death, revival, knockback and
 * targeting. InitData loads stats and picks a state set through ChangeStateToAuto. InitWeapon
 * builds every slot's weapon under the mount, and UpdateWeapon then activates the one at
 * weaponIndex and syncs animator, HUD and cooldown. Shots go from HandleFireButton to OnFire, or
 * to OnAttack for animation-driven weapons. With ignoreUpdate set, animator and battle-UI work is
 * skipped.
 */
using UnityEngine;
using Broadcast;

public class Hero : Character
{
	// weapons
	public HeroState heroState;
	/// <summary>
	/// Weapon slots; a null entry or WeaponId 0 is an empty slot, and weaponIndex and lastGun index
	/// into this array.
	/// </summary>
	public BattleWeapon[] weapons;
	private int _weaponIndex;

	public WeaponData currWeaponData;
	public Weapon currWeapon;
	public bool _shooting;

	public bool autoBattle;

	public int resurrectionDamageScale;

	public Vector2 OriginalColliderSize;
	public Vector2 OriginalColliderCneter;

	public bool changeWeaponAmmo;

	public int lastGun;
	public Vector3 PartnerPos1;


	/// <summary>
	/// Setting the index loads currWeaponData first; an out-of-range or empty slot leaves it null,
	/// and most readers use it without a null check, so callers pass a filled slot.
	/// </summary>
	public int weaponIndex
	{
		get {
			return _weaponIndex;
		}
		set {
			currWeaponData = GetWeaponData(value);
			_weaponIndex = value;
		}
	}

	// cooldowns
	public float _weaponCooldown;
	/// <summary>
	/// weaponCooldown is the full period from weapon data; _weaponCooldown counts down from it in
	/// HandleFireButton, and firing waits until it reaches zero or below.
	/// </summary>
	public float weaponCooldown;

	public HeroData heroData;
	public HeroUpgrades heroUpgrades;


	public override void Init(GameObjectPool pool)
	{
		if (!ignoreUpdate)
			SetBattleAnim();
		else
			SetShowAnim();

		base.Init(pool);
	}

	public void InitWeapon()
	{
		weaponMount.DestroyAllChild();

		for (int i=0;i<weapons.Length;++i)
		{
			BattleWeapon bw = weapons[i];
			if(bw == null || bw.WeaponId == 0)
				continue;

			WeaponData weaponData = DataManager.GetBaseWeaponData(bw.WeaponId);
			AttachWeapon(weaponData);
		}

		UpdateWeapon(null, false);
	}

	public override void InitData()
	{
		heroData = DataManager.GetBaseHeroData(id);
		heroUpgrades = HeroControler.Instance.GetOwnMaxHeroOtherData(id, true);

		resurrectionDamageScale = 1;

		if (!ignoreUpdate)
			animator.SetBool("dying", false);


		moveSpeed = HeroControler.Instance.GetCurFinalSpeed(heroData);
		hitSound= heroData.HurtSoundPath;
		type = heroData.Type;

		defenceType = 0;
		dieSound = heroData.DieSoundPath;
		transform.localScale = defaultlocalScale * heroData.PrefabScale;

		if(BattleScene.Instance != null) {
			lifeMax = HeroControler.Instance.GetCurFinalLife(id);
			if(GameRunningData.Instance.LevelId == 0){
				lifeMax = 99999f;
			}
		}

		BoxCollider2D box = GetComponent<BoxCollider2D>();
		OriginalColliderSize = box.size;
		OriginalColliderCneter = box.offset;

		// ChangeStateToAuto installs states and then flips autoBattle, so the flag ends opposite
		// to what is set here: in a MockFights scene the ZhuJue hero ends with autoBattle true and
		// the fixed state list, and every other hero ends false with heroData's own states.
		if (!ignoreUpdate) {
			if (MockFights.Instance != null && heroData.Type == (int)CharacterType.ZhuJue) {
				autoBattle = false;
				ChangeStateToAuto();
			}
			else {
				autoBattle = true;
				ChangeStateToAuto();
			}
		}



		// Tint parts are the layer-8 sprite renderers under bodyRoot, gathered only while the list
		// is empty, so a second InitData adds no duplicates.
		if(bodyRoot!=null && damageTintParts.Count==0) {
			var parts = bodyRoot.transform.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer rend in parts)
			{
				if(rend.gameObject.layer == 8)
					damageTintParts.Add(rend);
			}
		}
		if(colorScript != null) {
			colorScript.InitShader(damageTintParts,1);
		}
		lastGun = 1;

	}

	public WeaponData GetWeaponData(int index)
	{
		if (index < 0 || index >= weapons.Length || weapons[index] == null)
			return null;

		int weaponId = weapons[index].WeaponId;
		if(weaponId == 0)
			return null;
		
		return DataManager.GetBaseWeaponData(weaponId);
	}

	/// <summary>
	/// Activates the object for weaponData (default currWeaponData) and, unless ignoreUpdate is
	/// set, syncs animator, HUD, ammo text and cooldown to it. The HUD broadcast and the upgrade
	/// lookup use weaponIndex, so the index should be set before calling.
	/// </summary>
	public void UpdateWeapon(WeaponData weaponData = null, bool sound = true)
	{
		if(weaponData == null)
			weaponData = currWeaponData;

		Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), weaponIndex);
		// Weapon objects under the mount are named by weapon Id; if none is found, the weapon is
		// attached and looked up again.
		Transform weaponFile = weaponMount.SetChildActive((weaponData.Id).ToString());
		if(weaponFile == null) {
			AttachWeapon (weaponData);
			weaponFile = weaponMount.SetChildActive((weaponData.Id).ToString());
		}
		if(sound)
			AudioManager.PlaySound(weaponData.EquipSoundPath);
		if(weaponMountLeft != null)
		{
			if(weaponData.WeaponType == 0)
				weaponMountLeft.SetAllChildActive();
			else
				weaponMountLeft.SetChildActive(string.Empty);
		}
		// Everything below uses the battle animator and BattleUIController, so it runs only when
		// ignoreUpdate is false.
		if(ignoreUpdate)
			return;

		animator.SetInteger("weaponType", weaponData.AnimType);
		animator.ResetTrigger("shootTrigger");

		lifeBar.UpdateAttribute(weaponData.AttackType);

		if(weaponData.WeaponType == 0)
			BattleUIController.Instance.rollButton.ChangeToSprintButton(true);
		else
			BattleUIController.Instance.rollButton.ChangeToSprintButton(false);

		currWeapon = weaponFile.GetComponent<Weapon>();
		// OnFire refuses while changeWeaponTime is above zero, which holds back shooting right
		// after a switch.
		currWeapon.changeWeaponTime = 0.1f;
		int weaponId = weapons[weaponIndex].WeaponId;
		
		WeaponUpgrades wu = WeaponControler.Instance.GetOwnMaxWeaponOtherData(weaponId, false);
		currWeapon.updateUI(weaponData, wu);


		weaponCooldown = weaponData.Cooldown;
		_weaponCooldown = 0;


		BattleUIController.Instance.RefreshAmmotext();

		changeWeaponAmmo = false;
	}


	// create weapon to mount
	public override void AttachWeapon(WeaponSimpleData weaponData)
	{
		base.AttachWeapon (weaponData);

		if(BattleUIController.Instance != null){
			int n = 0;
			foreach(BattleWeapon weapon in weapons){
				if(weapon != null && weapon.WeaponId!= 0){
					n++;
				}
			}
		}
	}

	/// <summary>
	/// With toDao true and a non-type-0 weapon held, it moves to the first slot whose weapon type
	/// is 0 and refreshes; if no slot matches, weaponIndex stays and the current weapon is
	/// refreshed. With toDao false it returns to lastGun only while a type-0 weapon is held.
	/// </summary>
	public void ChangeToDao(bool toDao)
	{
		if (toDao)
		{
			if ( currWeaponData.WeaponType != 0)
			{
				for (int i = 0; i < weapons.Length; i++) 
				{
					BattleWeapon weapon = weapons[i];
					if(weapon == null || weapon.WeaponId == 0)
						continue;
					
					WeaponData weaponData = DataManager.GetBaseWeaponData(weapon.WeaponId);
					if (weaponData.WeaponType == 0)
					{
						weaponIndex = i;
						break;
					}
				}

				UpdateWeapon();
			}
		}
		else
		{
			if (  currWeaponData.WeaponType == 0 )
			{
				weaponIndex = lastGun;

				UpdateWeapon();
			}
		}
	}

	// restore hit point

	public override void HealByScale(float value, float min = 0)
	{
		base.HealByScale (value, min);

		AddHitEffect (PoolManager.AddBloodFilePath, footEffectpos);
		AudioManager.PlaySound (AudioManager.healFilePath);
	}


	/// <summary>
	/// Per-frame input. A negative fireAxis means shoot and a positive one means melee, and its
	/// magnitude is read as a weapon slot. With a gun held it swaps slots, faces a break-mode
	/// zombie, sets facing, and starts melee or runs the gun cooldown. With a type-0 weapon held it
	/// can switch back to a gun or start melee on a fixed 0.2 s cooldown.
	/// </summary>
	public void HandleFireButton(float fireAxis, Vector3 move)
	{
		
		bool bMove = move.sqrMagnitude > 0;
		if( currWeaponData.WeaponType != 0 ) {
			if(!autoBattle && type == (int)CharacterType.ZhuJue) {
				// Example: with weaponIndex 1, fireAxis -2 sets lastGun and weaponIndex to 2,
				// equips that slot and restarts the AutoAttack state.
				if(fireAxis !=0 && Mathf.Abs(fireAxis) != weaponIndex ) {

					lastGun = (int)Mathf.Abs(fireAxis);

					weaponIndex = lastGun;
					UpdateWeapon();

					if(currState != null){
						currState.Exit();
						currState = null;
					}
					ChangeState(HeroState.AutoAttack);
				}
			}

			// While breakCooldown is positive, holding fire keeps the current break-mode zombie or
			// fetches the nearest one and turns toward it; releasing fire clears it.
			if(BattleUIController.Instance.breakCooldown >0) {
				if(fireAxis<0) {
					if(BattleUIController.Instance.nbZombie == null || BattleUIController.Instance.nbZombie.Dying || BattleUIController.Instance.nbZombie.attackMode != ZombieAttackMode.Break) {
						BattleUIController.Instance.nbZombie = BattleUIController.Instance.GetNearBreakZombie();
					}
				}
				else {
					BattleUIController.Instance.nbZombie = null;
				}
				if(BattleUIController.Instance.nbZombie != null) {
					UpdateFlipping(BattleUIController.Instance.nbZombie.transform.position - transform.position);
				}
			}
			else if(BattleUIController.Instance.nbZombie != null) {
				BattleUIController.Instance.nbZombie = null;
			}

			// Without fire the hero faces the move direction; while firing, facing is kept and
			// only the reversed flag changes, true when Flipped equals (move.x > 0).
			if(bMove) {
				if(fireAxis == 0) {
					UpdateFlipping (move);
					OnReversed (false);
				}
				else {
					OnReversed (Flipped == move.x > 0);
				}
			}

			if(!autoBattle && fireAxis > 0) {
				ChangeToDao (true);

				ChangeState (HeroState.MeleeAttack);
				if (currState is HeroMeleeAttackState) {
					float duration = 3f;
					// Melee lasts 2 s for heroes whose original id is 1 and 3 s otherwise.
					switch(Util.GetOriginalID(id))
					{
					case 1:
						duration = 2f;
						break;
					case 2:
						duration = 3f;
						break;
					}	
					(currState as HeroMeleeAttackState).Duration = duration;
				}
			}
			else if( _weaponCooldown <= 0 )
			{
				_shooting = false;

				// The cooldown restarts only when OnFire actually fires; a refused shot leaves it
				// at zero so the next frame tries again.
				if (fireAxis < 0 && !changeWeaponAmmo && OnFire())  // is firing
					_weaponCooldown = weaponCooldown;
			}
			else
				_weaponCooldown -= Time.deltaTime;
		}
		else // melee weapon cooldown
		{
			if(bMove && fireAxis == 0 && heroState != HeroState.MeleeAttack )
			{
				UpdateFlipping (move);
				OnReversed (false);
			}

			if(!autoBattle && type == (int)CharacterType.ZhuJue && fireAxis < 0 ) { // change to AUTO attack
				lastGun = (int)Mathf.Abs(fireAxis);

				ChangeToDao (false);
				ChangeState(HeroState.AutoAttack);
			}
			else
			{
				if(fireAxis ==0 && currState is HeroMeleeAttackState){
					((currState as HeroMeleeAttackState)).AlwaysPress = false;
				}
				if( _weaponCooldown <= 0 )
				{
					if(fireAxis > 0) {
						ChangeState (HeroState.MeleeAttack);

						_weaponCooldown = 0.2f;
					}

				}
				else
					_weaponCooldown -= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Returns false while a weapon switch is in progress or a limited-ammo weapon is empty;
	/// AmmoCapacity 0 or less is never stopped by ammo. On success it triggers the shoot animation,
	/// spends one ammo except for HuoBan heroes, and fires now or leaves firing to OnAttack when
	/// TriggerFireByAnimation is set.
	/// </summary>
	public bool OnFire()
	{
        if (currWeapon != null && currWeapon.changeWeaponTime >0)
        {
            return false;
        }

        if (currWeaponData.AmmoCapacity > 0 && weapons[weaponIndex].Ammo <= 0) {
			return false;
		}

		animator.SetTrigger("shootTrigger");

		if ( type != (int)CharacterType.HuoBan ) //非引导
		{
			weapons[weaponIndex].Ammo--;
		}

		_shooting = true;

		if (!currWeaponData.TriggerFireByAnimation && currWeapon != null )
		{
			currWeapon.Fire();
		}
		BattleUIController.Instance.RefreshAmmotext();

		return true;
	}

	/// <summary>
	/// Ignored once the battle is complete. Damage totals and counts are recorded before scaling,
	/// and whether or not base.TakeDamage accepts the hit.
	/// </summary>
	public override bool TakeDamage (float damage, int attackType = 0,Character source = null )
    {
		if( BattleScene.Instance.isComplete )
			return false;

		m_TakeDamage += damage;
		m_TakeDamageTimes++;
		if(type == (int)CharacterType.ZhuJue ) {
			Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 0);
		}

		// Scale by FightingBuff: at -0.1 or less damage is 1.5 times; at 0.3 or more it is 0.2
		// times; strictly between 0 and 0.3 it is 0.7 minus the buff (0.1 gives 0.6); above -0.1
		// up to 0 it stays 1.
		float fBuff = 1;
		if(BattleScene.Instance.FightingBuff <= -0.1f) {
			fBuff += 0.5f;
        } else if (BattleScene.Instance.FightingBuff >= 0.3f)
        {
            fBuff += -0.8f;
        } else if (BattleScene.Instance.FightingBuff < 0.3f && BattleScene.Instance.FightingBuff > 0)
        {
            fBuff = 0.7f - BattleScene.Instance.FightingBuff;
        } 

		damage *= fBuff;
		if (base.TakeDamage (damage, attackType, source))
		{ 
	     	AddHitEffect (PoolManager.HitGlowFilePath, hitEffectPos);
	    	CameraManager.Instance.ShakeScreen2(0.0f, 0.02f, 0.08f);
			if(type == (int)CharacterType.ZhuJue ) {
				Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOW_DAMAGEEFFECT.ToString());
			}

	    	StartCoroutine(TintParts(damageTintParts, Color.red, 0.1f));
	        return true;
		}

        return false;
    }

	public override void ShowDamage(float damage,int attackType)
    {
        NewDamageText dt = PoolManager.Instance.BorrowResource(PoolManager.DamageTextFilePath).GetComponent<NewDamageText>();
        dt.Init(PoolManager.Instance._resourcePool[PoolManager.DamageTextFilePath], (int)damage, headEffectpos.position, NewDamageText.TextColor.R, NewDamageText.DamageType.None);
    }

    public override void Die()
	{
		base.Die ();

		weaponMount.gameObject.SetActive(false);
	}  

	/// <summary>
	/// In MockFights the hero is reinitialised at once and the death counted. Otherwise a ZhuJue
	/// death ends the game, other heroes reset their die effect sprite and deactivate, and
	/// ignoreUpdate heroes use the base behaviour.
	/// </summary>
	public override void OnDead ()
	{
		if(MockFights.Instance != null) {
			weaponMount.gameObject.SetActive(true);
			Init (pool);
			MockFights.Instance.heroDieTime ++;
			return;
		}
		if(!ignoreUpdate)
		{
			animator.speed = 0;
			if(type == (int)CharacterType.ZhuJue)
				BattleScene.Instance.GameOver();
			else
			{
				if(GetComponentInChildren<DieAnimEffect>() != null) {
					GetComponentInChildren<DieAnimEffect>().ResetSprite();
				}
				gameObject.SetActive(false);
			}
		}
		else	
			base.OnDead ();
	}

    public void Resurrection()
    {
        gameObject.SetActive(true);
        AudioManager.PlaySound(AudioManager.ResurrectionFilePath);

		foreach (BattleWeapon weapon in weapons) {
			if(weapon == null || weapon.WeaponId == 0)
				continue;
			WeaponData weaponData = DataManager.GetBaseWeaponData (weapon.WeaponId);
			weapon.Ammo = weapon.Ammo <= 0 ? weaponData.AmmoCapacity : weapon.Ammo;
		}
		weaponMount.gameObject.SetActive(true);
        Init (pool);

        // gain five seconds of invuln
        float time = 5.0f;
        Invincible (time);
        AddExtraPrefab(PoolManager.ResurrectionFilePath, Vector3.zero, 0.0f, time);
		BattleUIController.Instance.RefreshAmmotext();
		// prevent death from poison
		if(BattleScene.Instance.scenePoisonGas != null)
			BattleScene.Instance.scenePoisonGas.IntervalDisappear();

		// Escape quests move their target time to now plus the poison gas disappear time; endless
		// quests add that time to the level time.
		if(BattleScene.Instance.quest.objectives is QuestObjective_Escape) {
			QuestObjective_Escape qe = (QuestObjective_Escape)BattleScene.Instance.quest.objectives;

			qe.targetParam = Trap_PoisonGas.disappearTime + BattleScene.Instance.PlayTime;
			qe.numChangeFlag = 6;
			
		}else if(BattleScene.Instance.quest.objectives is QuestObjective_EndLess) {
			QuestObjective_EndLess qe = (QuestObjective_EndLess)BattleScene.Instance.quest.objectives;

			qe.oneLevelTime += Trap_PoisonGas.disappearTime;
			qe.numChangeFlag = 6;
		}
		resurrectionDamageScale=2;
    }

    public override void OnAttack()
    {
		if( currWeaponData.TriggerFireByAnimation && currWeapon != null )
		{
			currWeapon.Fire();
		}
	}
	

	public void ColliderAttack(Character c, int which, float damageScale)
	{
		if(currWeapon is Weapon_Dagger)
				(currWeapon as Weapon_Dagger).ColliderAttack(c,which,damageScale);
	}

	// crowd control: stun or immobilize
	public override bool Freeze(float duration)
	{
		if(base.Freeze(duration)){
			AddExtraPrefab(PoolManager.FrozenFilePath, Vector3.zero, 0.0f, duration);
			return true;
		}
		return false;
	}

	public override void Knockback(float dist, Character source = null)
	{
		// No knockback while dying, immobile (moveSpeed 0), rolling or in DaoSkill, when
		// knockDistanceScale is 0, or for a zero distance.
		if (Dying )
		{
			return ;
		}
		if( moveSpeed == 0 )
			return;
		if(heroState == HeroState.Rolling || heroState == HeroState.DaoSkill)
			return;

		if(knockDistanceScale == 0)
		{
			return;
		}
		if(dist == 0)
			return;

		if(source != null)
		{
			Vector3 direction = source.transform.position - transform.position;
			UpdateFlipping(direction);
		}

		// A source first turns the hero toward it; the distance is then signed from Flipped and
		// scaled by knockDistanceScale before the KnockBacking state receives it.
		if (!Flipped)
			dist = -dist;

		foreach (TweenPosition tp in transform.GetComponents<TweenPosition>())
			tp.enabled = false;

		dist *= knockDistanceScale;
		animator.SetBool("shooting", false);
		ChangeState (HeroState.KnockBacking);

		if (currState is HeroKnockBackState)
			(currState as HeroKnockBackState).knockBackDist = dist;
    }

	/// <summary>
	/// Keeps the current target while it is alive and on screen; otherwise picks the nearest living
	/// Zombie by x-y distance, or returns null once the battle is complete or none is closer than
	/// 1000.
	/// </summary>
	public override Character FindTarget()
	{
		if( BattleScene.Instance.isComplete )
		{
			target = null;
			return target;
		}

		if (target != null && !target.Dying) {
			if (!Util.IsInScreen (target.transform))
				target = null;
			else
				return target;
		}
		target = null;
		float minValue = 1000;

		Character[] list = BattleScene.Instance.GetEnemies();

		Transform targetPos = transform;


		// In survive quests with a light screen, distance is measured from the light screen, and
		// off-screen zombies count too.
		if(BattleScene.Instance !=null && BattleScene.Instance.quest.objectives is QuestObjective_Survive && BattleScene.Instance.lightScreen != null)
			targetPos = BattleScene.Instance.lightScreen.transform;


		foreach (Character enemy in list)
			if (enemy is Zombie && !enemy.Dying) {
				if ( !Util.IsInScreen (enemy.transform) &&!(BattleScene.Instance.quest.objectives is QuestObjective_Survive))
					continue;

				Vector3 v0 = targetPos.position- enemy.transform.position;
				v0.z = 0;
				if (v0.magnitude < minValue) {
					minValue = v0.magnitude;
					target = enemy;
				
				}
			}
		return target;
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if(heroState == HeroState.Rolling)
		{
			HeroRollState roll = currState as HeroRollState;
			if(roll != null)
			{
				roll.OnTriggerEnter2D(collider);
			}
		}
	}

	public void OnTriggerStay2D(Collider2D collider)
	{
		if(heroState == HeroState.Rolling)
		{
			HeroRollState roll = currState as HeroRollState;
			if(roll != null)
			{
				roll.OnTriggerStay2D(collider);
			}
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
        Character character = collision.gameObject.GetComponent<Character>();
        if (character == null)
        {
            return;
        }
        if (character.IsZombie() == false) {
			foreach (TweenPosition tp in transform.GetComponents<TweenPosition>())
				tp.enabled = false;
		}

		if(heroState == HeroState.KnockBacking)
		{
			HeroKnockBackState knockBack = currState as HeroKnockBackState;
			if(knockBack != null)
			{
				knockBack.OnCollisionEnter2D(collision);
			}
		}
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
        Character character = collision.gameObject.GetComponent<Character>();
        if (character == null)
        {
            return;
        }
        if (character.IsZombie() == false) {
			foreach (TweenPosition tp in transform.GetComponents<TweenPosition>())
				tp.enabled = false;
		}
		if(heroState == HeroState.KnockBacking)
		{
			HeroKnockBackState knockBack = currState as HeroKnockBackState;
			if(knockBack != null)
			{
				knockBack.OnCollisionEnter2D(collision);
			}
		}
	}


	/// <summary>
	/// Branches on the flag before flipping it: true loads heroData's states and ends false, false
	/// loads a fixed state list and ends true. The HUD is then told to refresh.
	/// </summary>
	public void ChangeStateToAuto()
	{
		if(autoBattle) { // change auto to manual

			InitState(heroData.StateId,heroData.StateTriggers);
			
		}
		else{ // change to auto battle
			InitState("2013,2014,2015,2016,2017,2018,2019,1006,1004,2020","1000030,1000031,1000032,1000033,1000034,1000035,1000036,1000037,1000038,1000039,1000040,1000041,1000042,1000043,1000044,1000045");
		}
		autoBattle = !autoBattle;
		
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_AUTO_BETTLE.ToString());
	}

}
