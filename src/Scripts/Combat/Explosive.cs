/*
 * An explosive configured from zombie data by id. Die explodes at once or after the data's delay.
 * The explosion calls the base Die and then, unless dieDamageByAnim is set, damages every other
 * Character in the scene inside an elliptical range with linear falloff. Hero damage is scaled
 * separately, and each character hit is frozen.
 */
using UnityEngine;

public class Explosive : Roadblock {
	public float	damage;
	public	Vector2	range;
	public	float	FreezeTime;
	public	float	heroDamageScale;
	
	private Character	_hero;

	public	float	_DieDealyTime;	// 爆炸前延迟时间	
	public	bool	dieDamageByAnim=false;		//死亡时候的伤害是否通过动画事件触发，肉块人自杀需要
	
	public	override void InitData()
	{
		ZombieData _zdata = DataManager.Zombies.GetObject(id);
		if (_zdata == null) {
			throw new UnityException("Can't find zombie data by id:"+id);	
		}
		range = new Vector2(_zdata.AttackRangeX, _zdata.AttackRangeY);
		heroDamageScale = _zdata.AttackInterval;
		defenceType = _zdata.DefenceType;
		_DieDealyTime = _zdata.DieDelay;
		
		float _scale = 1;
		if (BattleScene.Instance != null && _zdata.LevelControl) {
			_scale = BattleScene.Instance.levelData.DamageScale;	
		}
		
		damage = _zdata.Damage * _scale;
		FreezeTime = _zdata.FreezeTimeScale;
		
		base.InitData();
	}
	
	public override void Die()
	{
		if (_DieDealyTime <= 0) DieDelay();
		else Invoke("DieDelay",_DieDealyTime);
	}
	
	public void DieDelay()
	{
		
		base.Die();
		if(!dieDamageByAnim)OnAttack();
	}
	
	public override void OnAttack()
	{
		_hero = BattleScene.Instance.hero;
		Character[] _characters = GameObject.FindObjectsOfType<Character>();
		foreach(Character _character in _characters)
		{
			if(_character == this) continue;
			float x = Mathf.Abs(_character.transform.position.x-transform.position.x)/range.x;
			float y = Mathf.Abs(_character.transform.position.y-transform.position.y)/range.y;
			// Offsets are normalised per axis: range (2,1) with offset (1,0.5) gives a magnitude
			// of 0.71, so 29% of the damage lands. A damage of at most 1 is taken as a fraction of
			// lifeMax.
			float _magnitude = Mathf.Sqrt(x*x + y*y);
			if(_magnitude<1)
			{
				float _damage = 0;
				if(damage <= 1)
				_damage = _character.lifeMax*damage*(1-_magnitude);
				else
				_damage = damage*(1-_magnitude);
				if(_character == _hero) 
				{
					// A hero scale of 0 spares the hero entirely.
					if (heroDamageScale == 0) continue;
					_damage *= heroDamageScale;
				}
				_character.TakeDamage(_damage, defenceType);	
				_character.Freeze(FreezeTime);
			}
		}
	}
}
