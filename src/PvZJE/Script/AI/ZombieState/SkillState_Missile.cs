/*
 * A summon skill. Enter triggers the missile animation and builds a pool for the prefab of zombie
 * record _spawnZombieId. OnStateCast borrows _spawncount objects under the enemies root and, where
 * a Trap_Group is present, gives it that id, the pool and this zombie's facing.
 */
using UnityEngine;

public class SkillState_Missile : State
{

	private Zombie z;
	private int _spawnZombieId = 3111;
	private int _spawncount = 1;

	private GameObjectPool _spawnZombiePool;

	public override void Enter ()
	{
		base.Enter ();
		z = c as Zombie;
		z.animator.SetTrigger ("missileTrigger");
		// The pool is created on first entry and kept, so later casts borrow from the same pool.
		if (_spawnZombiePool == null) {
			_spawnZombiePool = new GameObjectPool (DataManager.Zombies.GetObject (_spawnZombieId).PrefabPath);
		}
	}

	public override void OnStateCast ()
	{
		for (int i = 0; i < _spawncount; i++) {
			GameObject zombieObj = _spawnZombiePool.Borrow ();
			zombieObj.transform.parent = BattleScene.Instance.enemiesRoot;

			Trap_Group tg = zombieObj.GetComponent<Trap_Group> ();
			if (tg) {
				tg.id = _spawnZombieId;
				tg.Init (_spawnZombiePool);
				tg.Flipped = z.Flipped;
			}

		}
	}
}
