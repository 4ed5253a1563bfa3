/*
 * Relays this object's trigger contacts to a DamageBody. Without intervalDamage only enter events
 * are passed on. With it, each GameObject is hit once per window: enter or stay records and hits
 * it, and Update clears the record each time the damageInterval countdown expires, so anything
 * still overlapping is hit again on its next stay. OnEnable resets the record and the timer for
 * reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageBody_Collider : MonoBehaviour {
	public	DamageBody		damageBody;
	public	bool 			intervalDamage = false;
	public	float			damageInterval = 0;	// 伤害时间间隔
	private float			mDamageIntervalTemp;			// 运行时伤害间隔
	
	private	List<GameObject>	enemyAttack = new List<GameObject>();
	
	public virtual void OnTriggerEnter2D(Collider2D collider)
	{
		if(damageBody!=null)
		{
			if (!intervalDamage) {
				damageBody.OnTriggerEnter2D(collider);
				return;
			}
			if (!enemyAttack.Contains(collider.gameObject)) {	
				enemyAttack.Add(collider.gameObject);	
				// 造成伤害
				damageBody.OnTriggerEnter2D(collider);
				// The first hit starts the countdown; with damageInterval 0 it never starts, so
				// each object is hit only once per enable.
				if (mDamageIntervalTemp <= 0) {	
					mDamageIntervalTemp = damageInterval;
				}
			}
		}
	}
	
	public virtual void OnTriggerStay2D(Collider2D collider)
	{
		if(damageBody!=null)
		{	
			if (!intervalDamage) {
				return;
			}
			
			if (!enemyAttack.Contains(collider.gameObject)) {	
				enemyAttack.Add(collider.gameObject);	
				// 造成伤害
				damageBody.OnTriggerEnter2D(collider);
				if (mDamageIntervalTemp <= 0) {	
					mDamageIntervalTemp = damageInterval;
				}
			}
		}
	}
	
	public virtual void OnTriggerExit2D(Collider2D collider)
	{
		if(damageBody!=null)
		{
			damageBody.OnTriggerStay2D(collider);
		}
	}
	
	
	void OnEnable()
	{
		enemyAttack.Clear ();
		mDamageIntervalTemp = 0;
	}
	
	void Update()
	{	
		if (!intervalDamage)
			return;
		
		if (mDamageIntervalTemp > 0)
		{
			mDamageIntervalTemp -= Time.deltaTime;
			if (mDamageIntervalTemp <= 0)
			{
				// Restarting here keeps the windows periodic, so an enemy standing inside is hit,
				// for example, every 0.5 s.
				mDamageIntervalTemp = damageInterval;
				if (enemyAttack != null) {
					enemyAttack.Clear ();
				}
			}
			
		}
	}
}
