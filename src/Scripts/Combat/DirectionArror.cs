/*
 * Pooled scene object base: Init stores the pool and runs InitData, which Start also runs.
 * OnMyDestroy returns the object to that pool, or destroys it when there is none.
 */
using UnityEngine;

public class DirectionArror : SceneObject {
	
	public	int			id;
	protected GameObjectPool pool;

	void Start()
	{
		InitData ();
	}
	
	public virtual void Init(GameObjectPool pool)
	{
		this.pool = pool;
		InitData ();
	}
	
	protected virtual void InitData()
	{
	}
	
	public virtual void OnMyDestroy ()
	{
		if (pool != null) {
			pool.Return(gameObject);
		}
		else {
			GameObject.Destroy(gameObject);	
		}
	}
}
