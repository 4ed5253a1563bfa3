/*
 * A pooled blood effect fires the "play" trigger on its animator if it has one. When OnMyDestroy
 * is called it returns to its pool, or destroys itself without one.
 */
using UnityEngine;

public class ZombieBlood : SceneObject {

    GameObjectPool pool;
    public virtual void Init(GameObjectPool _pool)
    {
        pool = _pool;
		
		if(GetComponent<Animator>() != null)
			GetComponent<Animator>().SetTrigger("play");
    }

    public virtual void OnMyDestroy()
    {
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }

    }
}
