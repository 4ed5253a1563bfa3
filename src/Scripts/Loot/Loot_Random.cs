/*
 * Rolls a pooled object's loot once per Init: one unit per sureLoot entry, then randomCount
 * weighted draws from randomLoot, collected in finalLoot. Each unit's count is drawn between
 * minCount and maxCount inclusive, and its value is scaled from maxValue by that count. MyDestroy
 * returns the object to its pool.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public	class LootUnit{
	public	GameObject lootObj;
	public 	int	lootValue;
	public	int lootCount;

}

[System.Serializable]
public class RandomLoot{
	public float _Probability;
	public	GameObject lootObj;
	public 	int	maxValue;
	public	int maxCount;
	public	int minCount;

}

public class Loot_Random : MonoBehaviour {
	
	public 		List<RandomLoot>	randomLoot;
	public		List<RandomLoot>	sureLoot;
	public 		int 	randomCount = 1;
	private		List<LootUnit>		_finalLoot;
	public		List<LootUnit> 		finalLoot{get{return _finalLoot;}}
	private 	GameObjectPool 	pool;
	
	public void Init(GameObjectPool pool)
	{
		this.pool = pool;
		_finalLoot = new List<LootUnit>();
		foreach(var _l in sureLoot){
			LootUnit _currLoot = RandomLootCount(_l);
			_finalLoot.Add(_currLoot);
		}
		
		for(int i = 0; i < randomCount; i++)
		{
			 
			LootUnit _currLoot = OnRandomLoot();
			if(_currLoot!=null)_finalLoot.Add(_currLoot);
		}
	}
	
	private LootUnit OnRandomLoot()
	{
		float sumP = 0f;
		if(randomLoot == null || randomLoot.Count == 0)
		{
			return null;
		}
		
		foreach(RandomLoot rl in randomLoot)
			sumP += rl._Probability;
		if(sumP == 0)
		{
			Debug.LogError("Loot Random Probability Sum is 0!");
			return null;
		}
		// Weighted pick: probabilities 1 and 3 give sumP 4, so a d below 1 picks the first entry
		// (25%) and the rest pick the second; an entry with weight 0 is never picked.
		float d = Random.value * sumP;
		
		float currP = 0f;
		LootUnit _currLoot = null;
		foreach(RandomLoot rl in randomLoot)
		{
			currP += rl._Probability;
			if(d < currP)
			{
				//调用随机loot功能
				RandomLoot _rl = rl;
				_currLoot = RandomLootCount(_rl);
				break;
			}
		}
		return _currLoot;
		
	}
	
	public void MyDestroy()
	{
		if (pool != null) {
			pool.Return(gameObject);
		}
		else {
			Destroy(gameObject);	
		}
	}
	
	private LootUnit RandomLootCount(RandomLoot _rLoot)
	{
		if(_rLoot.lootObj == null)return null;
		// Integer Random.Range excludes its upper bound, hence the +1.
		int _realLootCount = Random.Range(_rLoot.minCount,_rLoot.maxCount+1);
		if(_realLootCount <= 0)return null;
		// The arithmetic is integer: maxValue 100, maxCount 3 and a count of 2 give 100/3 = 33,
		// times 2 = 66.
		int _realLootValue = _rLoot.maxValue/_rLoot.maxCount*_realLootCount; 
		LootUnit _currLoot = new LootUnit{
				lootObj = _rLoot.lootObj,
				lootCount = _realLootCount,
				lootValue = _realLootValue
		};
		
		return _currLoot;
	}
	
	
}
