/*
 * When IntervalAttack is on, a lingering hazard counts down lifeTime and a cooldown each frame.
 * Whenever the cooldown expires it damages the hero by GreenDamageScale if the hero is inside the
 * attackRangeX by attackRangeY box. It returns itself once lifeTime runs out, and Init resets both
 * timers.
 */
using UnityEngine;

public class ButcherBoom : ZombieBlood
{
	//==============
	// 持续性攻击
	public float GreenDamageScale;			// 伤害百分比
	public float attackRangeX;				// 伤害范围
	public float attackRangeY;
	public bool 	IntervalAttack;			// 是否开启连续攻击
	public float lifeTime;					// 存在时间
	public float coolDown;					// 攻击间隔
	private float mLifeTimeTemp;			// 运行时存在时间
	private float mCoolDownTemp;			// 运行时间攻击的临时CD
	
	
	public override void Init (GameObjectPool _pool)
	{
		base.Init (_pool);
		
		mCoolDownTemp = coolDown;
		mLifeTimeTemp = lifeTime;
	}
	
	public void OnAttack()
	{
		if(BattleScene.Instance.isComplete)return;
		if (BattleScene.Instance.hero == null) { return; }
		
        Vector3 _toTrans = BattleScene.Instance.hero.transform.position - transform.position;
	    if (Mathf.Abs(_toTrans.x) <= attackRangeX && Mathf.Abs(_toTrans.y) <= attackRangeY)
	    {
	        BattleScene.Instance.hero.TakeDamageByScale(GreenDamageScale, 0);
	    }
	}
	
	protected override void Update ()
	{
		base.Update ();	
		if (!IntervalAttack)
			return;
		if (mLifeTimeTemp > 0)
		{
			mLifeTimeTemp -= Time.deltaTime;
			if (mCoolDownTemp > 0)
			{
				mCoolDownTemp -= Time.deltaTime;
			}else
			{
				mCoolDownTemp = coolDown;	
				OnAttack();
			}
		}
		else
		{
			OnMyDestroy();	
		}
	}
}
