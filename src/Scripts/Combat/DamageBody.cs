/*
 * Base for damage dealers: OnAttack plays the hit sound and, when both damageRange components are
 * positive, calls OnDamage on each living enemy within that rectangle around _damageCenter.
 * OnDamage applies damage times scale, then freeze and knockback, while OnDamageByTargetLife hands
 * the scale to TakeDamageByScale instead. Subclasses override the empty trigger handlers, and
 * DamageBody_Collider calls them.
 */
using UnityEngine;

public class DamageBody : DirectionArror {
	public 		int		attackType;
	public 		float	damage;
	public 		Vector2 damageRange;
	public 		string 	hitSound;
	public 		float	FreezingTime;
	public		float	Knockback;
	public 		Transform _damageCenter;
	
	public virtual void OnAttack(Character source = null)
	{
		// A missing center falls back to this transform and stays assigned.
		if (_damageCenter == null) {
			_damageCenter = transform;	
		}

		AudioManager.PlaySound(hitSound);
		
		if(damageRange.x>0 && damageRange.y>0){
			Character[] _enemies = BattleScene.Instance.GetEnemies();
			foreach(Character _enemy in _enemies){
				if (_enemy.Dying) continue;
				Vector3 _distant = _enemy.transform.position - _damageCenter.position;
			    // This is a half-extents test: with damageRange (1, 0.5), an enemy 0.8 to the
			    // right and 0.6 up is missed.
			    if (Mathf.Abs(_distant.x) <= damageRange.x && Mathf.Abs(_distant.y) <= damageRange.y)
			    {
			        OnDamage(_enemy,1f,source);
			    }
			}
		}
	}
	
	public virtual void OnDamage(Character target,float damageScale = 1, Character source = null)
	{
			if (target == null) {
				return;	
			}
			target.TakeDamage(damage*damageScale, attackType,source);
			target.Freeze(FreezingTime);
			target.Knockback(Knockback,source);
	}

	public virtual void OnDamageByTargetLife(Character target,float damageScale = 1, Character source = null)
	{
			if (target == null) {
				return;	
			}
			target.TakeDamageByScale(damageScale, attackType,source);
			target.Freeze(FreezingTime);
			target.Knockback(Knockback,source);
	}
	
	public virtual void OnTriggerEnter2D(Collider2D collider)
	{
	}
	
	public virtual void OnTriggerStay2D(Collider2D collider)
	{
	}

	public virtual void OnTriggerExit2D(Collider2D collider)
	{
	}
}
