/*
 * A pooled projectile moves each frame along its own axes, sums the distance covered and dies past
 * maxDistance or above a local height of 1.3. On trigger contact it deals area damage, then direct
 * damage unless a Weapon_ColliderForBullet child handles it. Die fires the bomb callback once and
 * disables the collider. It then either sets the animator's "dying" flag or returns the object to
 * its pool, so Init must run on each reuse.
 */
using UnityEngine;
using System;

public class Bullet : DamageBody {
	public Vector2 moveSpeed;
	public float maxDistance = 0;
	public bool destroyOnHit = false;
	protected float 	_distance;
	public Weapon _weapon;

	public Transform ShowOne;

	public Transform colliderTrans;	//碰撞体根节点

	protected	bool	flipped = false;

	public string HitEffectPrefab = null;	//受击特效预设
	
	public Animator animator;
	/// <summary>
	/// Combo hits during this flight; Die adds one to the scene hit counter if any occurred.
	/// </summary>
	private int killNum;
	private Character targetCollider;
	public Transform[] _pivot = new Transform[1];

	public Weapon_ColliderForBullet weaponColliderForBullet;

	private Action bombCallback;

	/// <summary>
	/// Once set, Update, trigger handling and Die do nothing until Init clears it.
	/// </summary>
	private bool _dying = false;

	public override void Init(GameObjectPool _pool){
		base.Init(_pool);
		if (GetComponent<Collider2D> () != null) {
			GetComponent<Collider2D> ().enabled = true;
		}
		targetCollider = null;
		_distance = 0f;
		killNum = 0;
		_dying = false;
		if (animator != null) {
			animator.SetBool ("dying", false);
		}
		if (ShowOne != null)
		{
			ShowOne.RandomOneChildActive();
		}
		if (transform.GetComponentInChildren<PlayOnceAnimation>() != null) {
			transform.GetComponentInChildren<PlayOnceAnimation>().pool = _pool;
		}
		if(weaponColliderForBullet != null)
		{
			weaponColliderForBullet.bullet = this;
		}
		
		// Aligns the collider root with the hero's height, so _weapon and its hero must be set
		// before Init.
		if(colliderTrans != null)
		{
			Vector3 _pos = colliderTrans.position;
			_pos.y = _weapon.hero.transform.position.y;
			colliderTrans.position = _pos;
		}
		// Set a new callback after Init, because any previous one is dropped here.
		bombCallback = null;
	}
	
	public virtual void SetFlipped(bool flipped)
	{
		this.flipped = flipped;
		foreach(Transform _t in _pivot){
			Vector3 _localScale = _t.localScale;
			// flipped true gives a positive x scale and false a negative one, so a scale of -2
			// becomes 2 when flipped.
			_localScale.x = Mathf.Abs (_localScale.x) * (flipped ? 1 : -1);
			_t.localScale = _localScale;
		}
	}

	public void SetBombCallback(Action bombCallback)
	{
		this.bombCallback = bombCallback;
	}
	
	protected override void Update ()
	{
		if (_dying) return;
		UpdateBehaviour ();
	}
	
	protected virtual void UpdateBehaviour(){
		Vector2 _moveDis = moveSpeed*Time.deltaTime;
		// Moving relative to its own transform makes moveSpeed follow the rotation that
		// Bullet_Group sets per bullet.
		transform.Translate(_moveDis,transform);
		_distance += _moveDis.magnitude;
		// maxDistance 0 means no limit; speed (10,0) at 0.02 s per frame adds 0.2, so a limit of 5
		// ends the flight after 25 frames.
		if (maxDistance > 0 && _distance >= maxDistance) {
			Die ();
		}
		if(transform.localPosition.y>1.3f){
			Die();
		}
	}
	
	public override void OnTriggerEnter2D(Collider2D collider)
	{
		if(_dying)return;
		targetCollider=collider.gameObject.GetComponent<Character>();
		OnAttack(_weapon == null ? null : _weapon.hero);
		if(weaponColliderForBullet==null && targetCollider!=null){	//弹头上挂有weaponColliderForBullet脚本时，由其碰撞体负责伤害
			if(attackType!=0 && !targetCollider.IsHero()){	//attackType非0时计入连击，Hero不算连击伤害
				OnDamage(targetCollider,BattleScene.Instance.comboDamageScale,_weapon == null ? null : _weapon.hero);
			}else{
				OnDamage(targetCollider,1,_weapon == null ? null : _weapon.hero);
			}
		}

		if (destroyOnHit) {
			Die();	
		}
	}

	protected virtual void Die()
	{
		if (_dying) return;
		if(bombCallback != null)
		{
			bombCallback();
		}
		_dying = true;
		if(killNum>0)BattleScene.Instance._hitCounter++;
		
		if (GetComponent<Collider2D> () != null) {
			GetComponent<Collider2D> ().enabled = false;
		}
		// Without an animator the bullet goes back to its pool at once.
		if (animator != null) {
			animator.SetBool ("dying", true);
		} else {
			OnMyDestroy ();
		}
	}

	public override void OnDamage (Character target, float damageScale = 1, Character source = null)
	{
		if (target == null) {
			return;	
		}
		if(targetCollider!=null && targetCollider.Equals(target)){
			targetCollider=null;
		}
		if(attackType!=0 && !target.IsHero()){	//曲线挑战的连击要求
			killNum++;
			if(_weapon!=null && _weapon.hero!=null && _weapon.hero.type == (int)CharacterType.ZhuJue ){
				Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
			}
		}
		base.OnDamage (target, damageScale, source);
		if (target.IsZombie()) {
			float _damageScale = 1f;
			if(_weapon!=null && _weapon.weaponData!=null){
				// Break time grows when the weapon's attack type restrains the zombie's defence
				// and shrinks in the reverse case, so BreakTime 2 gives 2.5 or 1.5.
				if(Util.IsAttributeRestraint(_weapon.weaponData.AttackType,(target as Zombie).defenceType)){
					_damageScale = 1.25f;
				}
				else if(Util.IsAttributeRestraint((target as Zombie).defenceType,_weapon.weaponData.AttackType)){
					_damageScale = 0.75f;
				}
				(target as Zombie).AddBreakTime(_weapon.weaponData.BreakTime*_damageScale);
			}
		}
		if (!string.IsNullOrEmpty (HitEffectPrefab)){
			// Hit effects show only when the hero's current weapon does not restrain the target's
			// defence. The effect is mirrored when "target is right of the hero" equals
			// target.Flipped.
			if(_weapon!=null && _weapon.hero is Hero && !Util.IsAttributeRestraint(((Hero)_weapon.hero).currWeaponData.AttackType,target.defenceType)){
                Transform hitPrefab = target.AddHitEffect(HitEffectPrefab, target.hitEffectPos);
                if (hitPrefab != null)
                {
                    if (((target.transform.position - _weapon.hero.transform.position).x > 0).Equals(target.Flipped))
                    {
                        hitPrefab.localScale = new Vector3(-1, 1,1);
                    }
                    else
                    {
                        hitPrefab.localScale = Vector3.one;
                    }
                }
			}
		}
	}
	
}
