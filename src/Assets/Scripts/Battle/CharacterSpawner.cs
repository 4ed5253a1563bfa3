/*
 * Spawns level objects from one LevelSpawnerData entry: characters, loot, traps, portals and
 * direction arrows. Start resolves the prefab path and, when Capacity is positive, creates a
 * private pool. Update decides each frame whether to call Spawn, and Spawn places, parents and
 * initializes the borrowed object. In normal play Update waits for the hero's stage, a trigger
 * point, a start delay and a random interval; with checkData set it skips all of these.
 */
using UnityEngine;
using System;

/// <summary>
/// 生成角色控制器
/// </summary>
public class CharacterSpawner : MonoBehaviour
{
	public Transform parent;
	public LevelSpawnerData data;
	

	bool _activated = false;
	int _counter = 0;
	/// <summary>
	/// Seconds left before the next spawn attempt; it starts at zero, so the first attempt comes as
	/// soon as the start delay has passed.
	/// </summary>
	float _interval;
	
	GameObjectPool _pool;
	float StartTime = 0;
	
	/// <summary>
	/// Switches both Update and Spawn to a direct mode: no stage, trigger or timing gates, fixed
	/// coordinates, and zombies grouped by stage with ignoreUpdate set.
	/// </summary>
	public bool checkData = false;

	public void Start()
	{

		if (data.ZombieId != 0)
		{
			data.PrefabPath = DataManager.Zombies.GetObject(data.ZombieId).PrefabPath;
		}
		
		if (data.Capacity > 0)
		{
			if (string.IsNullOrEmpty(data.PrefabPath))
			{
				
				Debug.LogError("LevelSpawners error at:" + data.ToString());
				
			}
			_pool = new GameObjectPool(data.PrefabPath);
		}
		StartTime = 0f;
	}

	// Update is called once per frame
	public void Update()
	{
		// Direct mode spawns on every enabled frame until Count successes, then only disables the
		// component; the normal path also destroys it.
		if (checkData)
		{
			if (Spawn())
			{
				if (data.Count > 0)
				{
					_counter++;
					if (_counter >= data.Count)
						enabled = false;
				}
			}
			return;
		}
		
		// Spawners for a later stage than the hero's current one stay idle, as do all spawners
		// once the battle is complete.
		if(data.StageLevel > BattleScene.Instance.currHeroStage) return;

		if(BattleScene.Instance.isComplete) return;

		if(!BattleScene.Instance.quest.objectives_stage.spawnDelayTimeOut && BattleScene.Instance.currHeroStage > 0) return;


		if (!_activated)
		{
			// With StartY zero, activation happens once the hero's x reaches StartX. Otherwise the
			// hero must be within 0.4 in x and 0.3 in y of (StartX, StartY). For StartX 5 and
			// StartY 1, a hero at (5.3, 1.2) triggers it and one at (5.5, 1.0) does not.
			if (data.StartY == 0f)
			{
				//远近
				if (BattleScene.Instance.hero.transform.position.x < data.StartX)
					return;
			}
			else
			{
				//远近和距离
				if (Mathf.Abs(BattleScene.Instance.hero.transform.position.y - data.StartY) > 0.3f ||
				    Mathf.Abs(BattleScene.Instance.hero.transform.position.x - data.StartX) > 0.4f)
					return;
			}

			StartTime = BattleScene.Instance.PlayTime;
			_activated = true;
		}

		// Example: activated at PlayTime 12 with StartTime 3, the spawner waits until PlayTime
		// reaches 15.
		if (BattleScene.Instance.PlayTime - StartTime < data.StartTime)
		{
			return;

		}

		if (_interval > 0)
		{
			_interval -= Time.deltaTime;
			return;
		}

		// A bounded spawner pauses while Capacity objects are still borrowed from its pool.
		if (data.Capacity>0 && _pool.BorrowedCount >= data.Capacity)
			return;
		

		// A Count of zero or less means unlimited spawns. Otherwise the component is removed after
		// Count successes. A failed Spawn is not counted.
		if (Spawn())
		{
			if (data.Count > 0)
			{
				_counter++;
				if (_counter >= data.Count)
				{
					enabled = false;

					Destroy(this);
				}
			}
		}

 
		// Reset after every attempt, success or failure, so a failed load is retried after a fresh
		// interval.
		_interval = UnityEngine.Random.Range(data.MinInterval, data.MaxInterval);
	}
	
	

	
	/// <summary>
	/// Returns false when nothing counts as spawned, which happens with a loot-only setup or a
	/// failed load. Returns true otherwise, including for objects with none of the recognized
	/// components.
	/// </summary>
	public bool Spawn()
	{
		Vector2 pos = Vector2.zero;


		if (checkData)
		{
			//坐标
			if (data.SpawnX != 0)
			{
				pos.x = data.SpawnX;
				pos.y = data.SpawnY;

			}
			else
			{
				pos.x = data.StartX + data.DistanceX;
				pos.y = data.StartY + data.DistanceY;

			}
		}
		else
		{


			Character hero = BattleScene.Instance.hero;
			//坐标
			if (data.SpawnX != 0)
			{
				pos.x = data.SpawnX;
			}
			else
			{
				pos.x = data.StartX + data.DistanceX;
			}

			// Y stays inside the hero's moveRange: random across it, hero y plus DistanceY, or
			// SpawnY. The last two are clamped 0.01 inside the edges. Example: range 0..2, hero at
			// 1.5 and DistanceY 1 give 2.5, clamped to 1.99.
			if (data.SpawnY == 0)
			{
				if (data.DistanceY == 0)
				{
					//在移动范围内随机
					pos.y = UnityEngine.Random.Range(hero.moveRange.yMin, hero.moveRange.yMax);

				}
				else
				{
					//距离主角一定范围
					float y = hero.transform.position.y + data.DistanceY;
					pos.y = Mathf.Clamp(y, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
				}
			}
			else
			{
				//固定高度

				pos.y = Mathf.Clamp(data.SpawnY, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
			}


		}

		// With no prefab path the spawner is loot-only. It places one loot object, then removes
		// itself and returns false, so this never counts toward Count.
		GameObject obj = null;




		//没有配置文件

		if (string.IsNullOrEmpty(data.PrefabPath))
		{

			if (!string.IsNullOrEmpty(data.LootPrefabPath))
			{

				obj = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
				Loot lootComponent = obj.GetComponent<Loot>();
				lootComponent.Init(PoolManager.Instance._resourcePool[data.LootPrefabPath]);
				lootComponent.value = data.LootValue;
				lootComponent.resourcePath = data.LootPrefabPath;
				obj.transform.position = pos ;
				//添加父结点
				if (parent != null)
				{
					
					obj.transform.parent = parent;
            	}
				
			}
			else
			{
				
				Debug.LogError("LevelSpawners error at:" + data.ToString());
            }
			
			enabled = false;
			
			Destroy(this);
			return false;
		}

        //加载资源
		if (data.Capacity > 0)
		{
			// Objects come from the private pool or from the shared pool keyed by prefab path, and
			// Init below receives that same pool.
			obj = _pool.Borrow();

        }
		else
		{
			obj = PoolManager.Instance.BorrowResource(data.PrefabPath);
        }
		// Returns without disabling, so Update retries after the next interval.
		if (obj == null)
		{
			Debug.LogError("Can't load prefab at:" + data.PrefabPath);

			return false;
		}


		if (parent != null)
		{
			obj.transform.parent = parent;

		}

		obj.transform.position = pos;
		if (checkData)
		{
			SceneObject scene = obj.GetComponent<SceneObject>();
			if (scene != null)
				scene.defaultlocalScale = scene.transform.localScale;
		}
		Character character = obj.GetComponent<Character>();

		if (character != null)
		{
			if (data.ZombieId != 0)
			{
				if (character is Zombie)
				{
					((Zombie)character).id = data.ZombieId;
					
				
					// An empty AttackMode keeps the prefab's mode; an unrecognized string is only
					// logged.
					if (string.IsNullOrEmpty(data.AttackMode))
					{

					}
					else if (data.AttackMode.Equals("Static"))
					{
						((Zombie)(character)).attackMode = ZombieAttackMode.Static;

					}
					else if (data.AttackMode.Equals("Attacking"))
					{
						((Zombie)(character)).attackMode = ZombieAttackMode.Attacking;
					}
					else if (data.AttackMode.Equals("Free"))
					{
						((Zombie)(character)).attackMode = ZombieAttackMode.Free;
					}
					else if (data.AttackMode.Equals("Passive"))
					{
						((Zombie)(character)).attackMode = ZombieAttackMode.Passive;
					}
					else if (data.AttackMode.Equals("Guard"))
					{
						((Zombie)(character)).attackMode = ZombieAttackMode.Guard;
					}
					else
					{
						
						Debug.LogError("Can't find ZombieAttackMode:" + data.AttackMode);
                    }

					// 敌人挂在场景上
					if (checkData)
					{
						character.ignoreUpdate = true;
						
						// Zombies are grouped under a child of parent named by the stage level,
						// created on first use.
						Transform tran = parent.Find(data.StageLevel.ToString());


						if (tran == null)
						{
							tran = new GameObject().transform;
							tran.name = data.StageLevel.ToString();
							tran.parent = parent;
						}

						
						character.transform.parent = tran;
					}
					else
					{
						character.ignoreUpdate = false;
					}
				}
				//路障
				else if (character is Roadblock)
				{
					((Roadblock)(character)).id = data.ZombieId;
				}

			}
		

				
			//掉落

			if (data.LootCount > 0)
			{
				//随机掉落
				if (data.LootValue < 0)
				{
					// A negative LootValue means random loot. A Loot_Random is borrowed and
					// rolled, its finalLoot is copied into loot units with paths built from each
					// loot object's name, and it is released with MyDestroy.
					GameObject randObj = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
					Loot_Random rand = randObj.GetComponent<Loot_Random>();
					rand.Init(null);
					character.lootUnits = new System.Collections.Generic.List<LootUnit>();
					foreach (LootUnit lootUnit in rand.finalLoot)
					{

						string prefabPath = "Prefab/Loot/" + lootUnit.lootObj.name;
						GameObject lootObj = PoolManager.Instance.InitResource(prefabPath)._prefab;
						int lootValue = lootUnit.lootValue;
						int lootCount = lootUnit.lootCount;

						LootUnit newUnit = new LootUnit { lootObj = lootObj, lootValue = lootValue, lootCount = lootCount };
						character.lootUnits.Add(newUnit);


						Loot loot = lootObj.GetComponent<Loot>();
						loot.resourcePath = prefabPath;
                    }
						

					rand.MyDestroy();

				}
				//固定掉落
				else
				{
					GameObject lootObj = PoolManager.Instance.InitResource(data.LootPrefabPath)._prefab;

					int lootValue = data.LootValue;
					int lootCount = data.LootCount;

					LootUnit newUnit = new LootUnit { lootObj = lootObj, lootValue = lootValue, lootCount = lootCount };
					character.lootUnits = new System.Collections.Generic.List<LootUnit>();
					character.lootUnits.Add(newUnit);

					Loot loot = lootObj.GetComponent<Loot>();
					loot.resourcePath = data.LootPrefabPath;

				}

			}
			else if (data.LootCount == 0 && character is Zombie && data.LootValue == 0)
			{
				// A zombie with no loot settings falls back to Zombie.lootPrefabPath with value
				// and count zero, and this path is also written into the shared data.
				data.LootPrefabPath = Zombie.lootPrefabPath;
				GameObject lootObj = PoolManager.Instance.InitResource(data.LootPrefabPath)._prefab;

				int lootValue = data.LootValue;
				int lootCount = data.LootCount;

				LootUnit newUnit = new LootUnit { lootObj = lootObj, lootValue = lootValue, lootCount = lootCount };
				character.lootUnits = new System.Collections.Generic.List<LootUnit>();
				character.lootUnits.Add(newUnit);

				Loot loot = lootObj.GetComponent<Loot>();
				loot.resourcePath = data.LootPrefabPath;

			}
			// 无掉落
			else
			{
				character.lootUnits = null;
			}

			//加载资源
			if (data.Capacity > 0)
			{
				character.Init(_pool);
			}
			else
			{
				character.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}

			return true;
		}
		//拾取
		Loot loot1 = obj.GetComponent<Loot>();

		// Non-characters are matched in the order Loot, Trap, Portal, DirectionArror, and only the
		// first match is initialized. Traps, portals and arrows take ZombieId as their id.
		if (loot1 != null)
		{
			
			//加载资源
			if (data.Capacity > 0)
			{
				loot1.Init(_pool);
			}
			else
			{
				loot1.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}

			return true;
		}
		Trap trap = obj.GetComponent<Trap>();
		if (trap != null)
		{
			trap.id = data.ZombieId;
			//加载资源
			if (data.Capacity > 0)
			{
				trap.Init(_pool);
			}
			else
			{
				trap.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;

		}
		Portal potal = obj.GetComponent<Portal>();
		if (potal != null)
		{
			potal.id = data.ZombieId;
			//加载资源
			if (data.Capacity > 0)
			{
				potal.Init(_pool);
			}
			else
			{
				potal.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}

			return true;
		}
		DirectionArror dirArror = obj.GetComponent<DirectionArror>();
		if (dirArror != null)
		{
			dirArror.id = data.ZombieId;
			//加载资源
			if (data.Capacity > 0)
			{
				dirArror.Init(_pool);
			}
			else
			{
				dirArror.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;
		}
		
		return true;
	}
}
