/*
 * A battle loot chest that lights up a slot in the loot reward bag when initialised. It later
 * returns its root to the pool, or destroys it if there is no pool.
 */
using UnityEngine;

public class BattleBaoXiang : MonoBehaviour
{
 
    public GameObject parentRoot;
 
    private GameObjectPool pool;

    public virtual void Init(GameObjectPool _pool)
    {
        pool = _pool;
        GetBaoxiang();
    }

    private void GetBaoxiang()
    {

        // The count is capped at 2, so the first chest shows child "1" and every later chest shows
        // child "2".
        if (BattleScene.Instance.quest.objectives_stage.lootCount < 2)
            BattleScene.Instance.quest.objectives_stage.lootCount++;
        int count = BattleScene.Instance.quest.objectives_stage.lootCount;//not change here
        BattleUIController.Instance.lootRewardBag.FindChild(count.ToString()).gameObject.SetActive(true);
    }


    public virtual void OnMyDestroy()
    { 
        if (pool != null)
        {
            pool.Return(parentRoot);
        }
        else
        {
            Destroy(parentRoot);
        }
    }

}
