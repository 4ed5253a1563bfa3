/*
 * A bullet that only spawns others: Init borrows one pooled bullet per bulletGroup entry and
 * places it under the enemies root at the entry's tranPos or at its own position. It rotates each
 * one by the entry's angle about z, copies its damage settings and weapon, then initialises and
 * flips it. The group itself dies at once.
 */
using UnityEngine;
using System;
[System.Serializable]
public class AngleBulletGroup
{
	public string bulletFilePath;
	public float angle;
	public Transform tranPos;
}
public class Bullet_Group : Bullet {
	public AngleBulletGroup[] bulletGroup; 
	
	public override void Init (GameObjectPool _pool)
	{
		base.Init (_pool);
		if(bulletGroup.Length <= 0)
			Debug.Log("No bullet was attached to the group!");
		foreach(AngleBulletGroup abg in bulletGroup)
		{
			Transform tran = PoolManager.Instance.BorrowResource(abg.bulletFilePath).transform;
			BattleScene.Instance.enemiesRoot.AttachChild(tran,false);
			if(abg.tranPos == null)
				tran.position = transform.position;
			else
				tran.position = abg.tranPos.position;
			tran.localEulerAngles = transform.localEulerAngles;
			tran.localScale = tran.localScale;
			// This rotation replaces the euler angles set above; because bullets move along their
			// own axes, an angle of 90 turns moveSpeed (5,0) upward.
			tran.rotation = Quaternion.AngleAxis(abg.angle,Vector3.forward);
			Bullet bullet = tran.GetComponent<Bullet>();
			bullet.moveSpeed = moveSpeed;
			bullet.attackType = attackType;
			bullet.hitSound = hitSound;
			bullet.damage = damage;
			bullet.maxDistance = maxDistance;
			bullet.FreezingTime = FreezingTime;
			bullet.Knockback = Knockback;
			bullet.damageRange = damageRange;
			bullet.HitEffectPrefab = HitEffectPrefab;
			bullet._weapon = _weapon;
			
			bullet.Init(PoolManager.Instance._resourcePool[abg.bulletFilePath]);
			bullet.SetFlipped(flipped);
		}
		Die();
	}
}
