/*
 * A root for a set of traps that share one zombie data id. It positions itself once, optionally at
 * the hero with y clamped, gives each child trap its id and inits them without a pool, and owns
 * the return to the pool when a child reports death. Flipping mirrors a child named Pivot, found
 * once and cached.
 */
using UnityEngine;

public class Trap_Group : MonoBehaviour
{
    public int id;
    public Trap[] traps;

    public bool flipped;

    private Transform _pivot;
    private bool _flipped;
    protected GameObjectPool _pool;
    public float maxPosY = -1.2f;
    public float minPosY = -1.65f;

    public Transform Pivot{
        get{
            // The child named Pivot is looked up lazily and cached after the first successful
            // find.
            if (_pivot == null)
            {
                _pivot = transform.Find("Pivot");
            }
            return _pivot;
        }
    }

    public bool Flipped{
        get{
            return _flipped;
        }
        set{
            // The setter turns true into a leftward direction and false into a rightward one, so
            // setting Flipped goes through the same path as movement.
            UpdateFlipping((value == true ? Vector3.left : Vector3.right));
        }
    }

    public virtual void Init(GameObjectPool _pool)
    {
        this._pool = _pool;
        InitData();
    }

    protected virtual void InitData()
    {
        ZombieData data = DataManager.Zombies.GetObject(id);
        if (data == null)
        {
            throw new UnityException("Can't find trap data");
        }

        bool isFollowHero = data.MoveSpeed == 1;
        Vector3 pos = transform.position;
        if (isFollowHero)
        {
            pos.x = BattleScene.Instance.hero.transform.position.x;
            pos.y = BattleScene.Instance.hero.transform.position.y;            
        }

        // With the default limits, y 0 becomes -1.2 and y -2 becomes -1.65.
        pos.y = Mathf.Clamp(pos.y, minPosY, maxPosY);
        transform.position = pos;

        foreach (Trap trap in traps)
        {
            // Each child takes the group's id before Init, so it loads the same data. It is given
            // no pool.
            trap.id = id;
            trap.Init(null);
        }
    }

    public virtual void UpdateFlipping(Vector3 moveDir)
    {
        Vector3 localScale = Pivot.localScale;
        // x is negated only when the facing changes, so repeated calls in the same direction leave
        // it alone, and a zero x direction changes nothing.
        if (moveDir.x < 0 && !_flipped)
        { 
            _flipped = true;
            localScale.x = -localScale.x;
        }
        else if (moveDir.x > 0 && _flipped)
        {
            _flipped = false;
            localScale.x = -localScale.x;
        }
        Pivot.localScale = localScale;
    }

    public virtual void OnDead()
    {
        if (_pool != null)
        {
            _pool.Return(gameObject);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }
}
