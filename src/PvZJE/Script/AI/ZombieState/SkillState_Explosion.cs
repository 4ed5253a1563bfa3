/*
 * A ranged bomb attack. Enter triggers the explosion animation, reads the damage scale and bullet
 * speed, and places a warning circle that follows the target. Each Execute turns the zombie toward
 * the circle. OnStateCast freezes the circle, fires a pooled bullet at it, and releases the circle
 * through the bullet's bomb callback.
 */
using UnityEngine;
using System.Globalization;

public class SkillState_Explosion : State
{
	/// <summary>
	/// This is the pool key for the bullet. BorrowResource and the _resourcePool lookup in
	/// OnStateCast both use it, so it must exist in both.
	/// </summary>
	private string _bulletPrefabFilePath = "Prefab/Bullets/GunRobot_Bullet";

	private float _damageScale = 1;
	private float _bulletSpeed = 2;
	private Zombie z;
	public FollowHero fh;

	public override void Enter ()
	{
		base.Enter ();
		z = c as Zombie;
		z.animator.SetTrigger ("explosionTrigger");
		_damageScale = float.Parse (stateData.Param1, CultureInfo.InvariantCulture);
		_bulletSpeed = float.Parse (stateData.Param2, CultureInfo.InvariantCulture);

		GameObject obj = PoolManager.Instance.BorrowResource (PoolManager.RangeWarnCircleFilePath);
		fh = obj.GetComponent<FollowHero> ();
		fh.isFollow = true;
		fh.tar = c.target.transform;
		fh.transform.localScale = fh.defaultlocalScale * c.transform.localScale.x / (c).defaultlocalScale.x;
		fh.Init (PoolManager.Instance._resourcePool [PoolManager.RangeWarnCircleFilePath]);
		obj.transform.parent = BattleScene.Instance.enemiesRoot;

	}

	public override void Execute ()
	{
		base.Execute ();
		// The direction runs from the circle to the zombie, matching the negated target direction
		// the other states pass to UpdateFlipping.
		Vector3 dir = z.transform.position - fh.transform.position;
		z.UpdateFlipping (dir);
	}

	public override void OnStateCast ()
	{
		fh.isFollow = false;
		GameObject obj = PoolManager.Instance.BorrowResource (_bulletPrefabFilePath);
		TransformExtension.AttachChild (BattleScene.Instance.enemiesRoot, obj.transform, false);
		ZombieBullet zb = obj.GetComponent<ZombieBullet> ();
		if (zb != null) {
			// The muzzle is a child of statePos named after this state, falling back to the
			// zombie's own transform.
			Transform attackPos = z.statePos.FindChild ("SkillState_Explosion");
			if (attackPos == null)
				attackPos = z.transform;

			obj.transform.position = attackPos.position;
			obj.transform.localScale = zb.defaultlocalScale * z.transform.localScale.x / (z).defaultlocalScale.x;
			zb.damage = z.damage * _damageScale;
			// The horizontal speed sign follows Flipped: positive when flipped, negative
			// otherwise.
			zb.moveSpeed = new Vector2 (_bulletSpeed * (z.Flipped ? 1 : -1), 0);

			Vector3 pos = fh.transform.position - attackPos.position;
			pos.z = 0;
			// maxDistance is the 2D gap from the muzzle to the frozen circle. For example, 3 right
			// and 4 up gives 5.
			zb.maxDistance = pos.magnitude;
			zb.target = fh.transform;
			zb._weapon = null;
			zb.Init (PoolManager.Instance._resourcePool [_bulletPrefabFilePath]);
			zb.SetFlipped (z.Flipped);
			// The circle is released when the bullet bombs, not when this state exits.
			zb.SetBombCallback (delegate {
				fh.OnMyDestroy ();
			});
		}
	}

	public override void Exit ()
	{
		z.animator.ResetTrigger ("explosionTrigger");
		base.Exit ();
	}
}
