/*
 * Moves a pooled scene object toward a target transform each frame while following is on, and
 * returns it to its pool, or destroys it, five seconds after Init.
 */
using UnityEngine;

public class FollowHero : SceneObject
{
    public bool isFollow;
    public Transform tar;
    protected GameObjectPool pool;
    public float speed = 2f;

    public void Init(GameObjectPool _pool)
    {
        pool = _pool;
        // Init snaps the object to tar, so tar must be set before Init is called. Cancelling
        // before Invoke restarts the five-second lifetime when a pooled instance is reused.
        transform.position = tar.position;
		
		CancelInvoke("OnMyDestroy");
		Invoke("OnMyDestroy",5.0f);
    }

    protected override void Update()
    {
        base.Update();

        if (isFollow && tar != null)
        {
            Vector3 pos1 = tar.position - transform.position;
            // The z offset is zeroed, so the object moves only in the XY plane.
            pos1.z = 0;
            
            Vector3 move = pos1.normalized * Time.deltaTime * speed;
            // Only the x step is clamped to stop overshoot. For example, with pos1.x = 0.05 and a
            // step x of 0.1, the move x becomes 0.05.
            if(Mathf.Abs(move.x) > Mathf.Abs(pos1.x))
            {
                move.x = pos1.x;
            }
            transform.position += move;
        }
		
    }
	
	public virtual void OnMyDestroy()
	{
		if(pool != null)
		{
			pool.Return(gameObject);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}
}
