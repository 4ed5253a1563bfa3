/*
 * A zombie variant for gold-reward quests that turns the life it loses into gold drops. Each hit's
 * lost life goes through the quest's LootCorrection and spawns a drop. When a hit would take life
 * to one or below, life is held at one and a timed final stage begins, in which hits keep dropping
 * gold without lowering life. When that timer runs out, UpdateBehaviour hits the creature for 1
 * each frame through the normal damage path. In other quest types it behaves as a plain Zombie.
 */
using UnityEngine;

public class Soldier_Logistics : Zombie 
{
    public float wanderingProbability = 0.01f;

	private string damageLootPrefabPath;
	/// <summary>
	/// Drop unit reused for every gold drop this creature makes. InitData fills it from the data
	/// row.
	/// </summary>
	public LootUnit _damageLoot = new LootUnit ();

	//生物闲逛的目标点	
	protected Vector3? _wanderTarget = null;

	public override void InitData()
	{
		base.InitData ();
		data = DataManager.Zombies.GetObject(id);
		if(data == null)
			throw new UnityException("Can't find zombie data by id:" + id);
		
		//初始掉落金币
		damageLootPrefabPath = "Prefab/Loot/Gold" + (int)data.AttackRangeX;

		//数据
		GameObject lootObj = PoolManager.Instance.InitResource(damageLootPrefabPath)._prefab;
		// For this type, AttackRangeX and AttackRangeY describe loot rather than reach. For
		// example, 3 and 5 give the path Prefab/Loot/Gold3 and five pieces per drop.
		_damageLoot.lootObj = lootObj;
		_damageLoot.lootCount = (int)data.AttackRangeY;
		_damageLoot.lootValue = data.Gold;

		// The Loot component on the pooled prefab itself gets the per-piece gold value and the
		// resource path it belongs to.
		Loot lootPrefab = lootObj.GetComponent<Loot>();
		lootPrefab.Init(PoolManager.Instance._resourcePool[damageLootPrefabPath]);
		lootPrefab.value = _damageLoot.lootValue;
		lootPrefab.resourcePath = damageLootPrefabPath;

		// A value of 1 leaves the direction passed to UpdateFlipping unchanged.
		isFaceLeft = 1;

		//初始化生物时 获取金币奖励关卡的信息是否是金币关卡				- 2016年6月7日
		if(BattleScene.Instance!=null && BattleScene.Instance.quest.objectives is QuestObjective_Gold)
		{
			QuestObjective_Gold targetQuest = BattleScene.Instance.quest.objectives as QuestObjective_Gold;
			// The quest gets this creature's max life and a zero correction, so its gold tracking
			// starts from full life. The flag reset keeps a reused instance out of the final
			// stage.
			targetQuest.target_bossLifeMax = this.lifeMax;
			targetQuest.InitDmageLootObj();
			targetQuest.LootCorrection(this,0);
			goldLevel_FinalStage = false;
		}
	}

	protected override void UpdateBehaviour()
	{
		base.UpdateBehaviour ();
		//这层代码的意思是     在被击状态和死亡状态下 不受约束
		if(attackMode == ZombieAttackMode.Break)
		{
			return;
		}

		//到结算时间了  如果还没有掉落的就开始掉落
		if(goldLevel_FinalStage && BattleUIController.Instance.goldLevel_ExtraTime.extraReward_TimeOut)
		{
			// Once the final stage has timed out, TakeDamage passes this hit straight to
			// Zombie.TakeDamage instead of pinning life or dropping gold.
			TakeDamage(1, 0);
		}
	}
		
	//最后一千块是金币奖励的结算		- 2016年6月7日
	public bool goldLevel_FinalStage = false;
	
	#region Take Damage 

	private float lastLife;
	public override bool TakeDamage(float damage, int attackType = 0, Character source = null)
	{
		float factor = DataManager.GetAttackDefenceFactor(attackType, defenceType);
		// A factor of zero or less means this attack type can't hurt this defence type, so it
		// gives neither damage nor gold.
		if(factor <= 0)
			return false;

		// From here on, the base damage and the shown number treat the hit as type 0. The original
		// type was only used for the factor.
		attackType = 0;
		if(BattleScene.Instance.quest.objectives is QuestObjective_Gold)
		{
			QuestObjective_Gold targetQuest = BattleScene.Instance.quest.objectives as QuestObjective_Gold;
			//为了实时更新金币的掉落		- 2016年6月7日
			float realDamage = damage;
			// realDamage is used only for the gold accounting and the pinned-life check. The base
			// call below still receives the raw damage.
			realDamage *= factor;
			realDamage *= damageScale;

			if(goldLevel_FinalStage)
			{
				//如果非计时时间的话     仍在掉落
				if(!BattleUIController.Instance.goldLevel_ExtraTime.extraReward_TimeOut)
				{
					// Before the timer ends, final-stage hits feed realDamage to the quest and
					// drop gold. They return false because life is not reduced.
					targetQuest.LootCorrection(this,realDamage);
					ShowDamage(realDamage, attackType);

					Vector3 _realDropPos = this.transform.position;
					StartCoroutine(LootObj(_damageLoot,_realDropPos));

					return false;
				}					
			}
			//如果剩余的师资大于最后一块师资 就直接复制 不然的话就会少
			else if(life - 1 <= realDamage)
			{
				// Example: life 50 and realDamage 60 shows 49, sets life to 1, starts the final
				// stage, adds 20 to the quest timer, and starts the UI countdown once the extra
				// prefab's callback runs.
				goldLevel_FinalStage = true;
				ShowDamage(life - 1, attackType);
				life = 1;
				UpdateLifeBar();
				this.AddExtraPrefab(PoolManager.ExtralRewardInfoFilePath, new Vector3(0,0,2), 0, 2, BattleUIController.Instance.transform,()=>{
					BattleUIController.Instance.goldLevel_ExtraTime.StartTimeCount(lifeBar);
				});
				//计时时间增加20秒				- 2016年6月7日
				targetQuest.timeCount += 20;
				return false;
			}

			// Recorded so the quest converts the life the base call actually removed, after its
			// attribute adjustments, into gold.
			lastLife = life;

			if(base.TakeDamage(damage, attackType, null))
			{
				// A killing hit makes no gold correction and no drop here.
				if(!Dying)
				{
					//process logistics here
					if(BattleScene.Instance.quest.objectives is QuestObjective_Gold)
					{
						QuestObjective_Gold goldQuest = BattleScene.Instance.quest.objectives as QuestObjective_Gold;
						{
							goldQuest.LootCorrection(this,lastLife - life);
						}
					}
					Vector3 _realDropPos = this.transform.position;
					StartCoroutine(LootObj(_damageLoot,_realDropPos));
				}
				return true;
			}
		}
		else
		{
			// Outside gold quests the source is passed on. The gold path above passes null, so
			// hero damage statistics are not credited there.
			return base.TakeDamage(damage, attackType, source);
		}

		return false;
	}

	#endregion
}
