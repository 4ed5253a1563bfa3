/*
 * Pickup base. Once within attachDistance it pulls itself toward the hero, or toward targetPos
 * when HeroIsTarget is false, and it is collected within pickUpDistance. Collection calls PickUp,
 * then plays a dying animation or returns the object to its pool or destroys it. AppearAnim gives
 * a spawned pickup a bouncing throw before it settles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Loot : SceneObject
{
	public string resourcePath;
	
	protected GameObjectPool pool;
	public float value;
    public string pickUpSound;
	public Animator animator;
	public float pickUpDistance = 0.2f;

	public float attachDistance = 1f;
	public float attachSpeed = 10;
	public bool HeroIsTarget = false;
	protected Vector3 targetPos;
    public bool _dying;

    public GameObject showObj;

	protected virtual void Start()
	{
		_dying = false;
        HeroIsTarget = true;
    }

	public virtual void Init(GameObjectPool pool)
	{
		this.pool = pool;
        _dying = false;
        HeroIsTarget = true;
		this.transform.SetAllChildActive();
		if(BattleScene.Instance != null)
			maxRangeY = BattleScene.Instance.moveRangeYMax;
    }

	float maxRangeY = 0;
    protected override void Update()
    {
		if(_dying)
			return;

		if(HeroIsTarget)
			targetPos = BattleScene.Instance.hero.transform.position;

		Vector3 dir = targetPos - this.gameObject.transform.position;
		dir.z = 0;
		float currentAttachDistance = dir.magnitude;
		// The object moves attachSpeed units per second; if this frame's step would overshoot, it
		// counts as arrived (distance 0) without moving, which triggers pickup below.
		if(currentAttachDistance <= attachDistance)
        {
            Vector3 move = Vector3.Normalize(dir) * attachSpeed * Time.deltaTime;
            move.z = 0;
            if(move.magnitude > currentAttachDistance)
            {
                currentAttachDistance = 0;
            }
            else
            {
                this.gameObject.transform.position += move;
            }
        }

        if (currentAttachDistance <= pickUpDistance)
        {
            PickUp();
            // _dying stops Update at its top, so PickUp runs once; with an animator, this code
            // does not call MyDestroy.
            _dying = true;
            if (animator != null)
            {
                animator.SetBool("dying", true);
            }
            else
            {
                MyDestroy();
            }
        }
        base.Update();
    }

    protected virtual void PickUp()
    {
        AudioManager.PlaySound(pickUpSound);
    }

    public void MyDestroy()
    {
        if (pool != null)
            pool.Return(this.gameObject);
        else
            Destroy(gameObject);
    }

   

	public virtual void StartAppearAnim()
	{
		if(showObj == null)
			return;

        StartCoroutine(AppearAnim(2, 0.5f, 3, 4, 0.1f, 8));
	}

	/// <summary>
	/// vy falls by ay per second, and vx decays toward zero, snapping to 0 once its sign no longer
	/// matches ax. A bounce counts when vy reaches -vy0, back at launch height, and rebounds at 55%
	/// speed: vy0 = 4 bounces at -4 and leaves at 2.2.
	/// </summary>
	protected virtual IEnumerator AppearAnim(int count, float vxValue, float vyValueMin, float vyValueMax, float axValue, float ayValue)
	{
		this.transform.SetChildActive(showObj.name);
		float sign = UnityEngine.Random.value;
        sign = sign >= 0.5 ? -1 : 1;
		float vx0 = vxValue * sign;
		float vy0 = UnityEngine.Random.Range(vyValueMin, vyValueMax);
		float ax = axValue* sign;
		float ay = ayValue;
		float vx = vx0;
		float vy = vy0;
		while(count > 0){
            vy -= ay * Time.deltaTime;
            if (ax > 0 && vx > 0 || ax < 0 && vx < 0)
            {
                vx -= ax * Time.deltaTime;
            }
            else
            {
                vx = 0;
            }
			if(vy + vy0 <= 0){
				count --;
				vy = -vy * 0.55f;
                vy0 = vy;
            }

			if(BattleScene.Instance.hero.moveRange.xMax < transform.position.x || BattleScene.Instance.hero.moveRange.xMin > transform.position.x) {
				vx=0;
			}

            float moveY = vy * Time.deltaTime;
			float moveX = vx * Time.deltaTime;
			this.transform.Translate(moveX, moveY, 0);
			
			yield return new WaitForEndOfFrame();
		}
		// After the last bounce, y is clamped between -2.2 minus attachDistance and the battle's
		// upper move limit.
		var pos = transform.position;
		if(pos.y < -2.2f - attachDistance){
			pos.y = -2.2f - attachDistance;
        }
        else if(pos.y > maxRangeY)
        {
            pos.y = maxRangeY;
        }
        transform.position = pos;

		this.transform.SetAllChildActive();
		
	}
}
