using UnityEngine;

/// <summary>
/// A bullet flies on a curved arc from the weapon's fire point, either toward a tracked target or
/// to a fixed point maxDistance away along x. It dies once within 0.1 units of the end point.
/// </summary>
public class TrackBullet : Bullet{
    public Vector3 fromPos;
    public Vector3 targetPos;
    public Vector3 radian = new Vector3(0f, 1f, 0f);   //弧度
    public float proportion = 0.5f;        //比例，意思是抛物线的最高点的位置在两个物体(发射者和目标)之间的连线比例
    public Transform target;
    float flytime = 0;
    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);
        flytime = 0;
        fromPos = _weapon.firePos.position;
        // Without a target, the end point is maxDistance along x: right when flipped, left
        // otherwise.
        targetPos = fromPos + new Vector3(flipped ? maxDistance : -maxDistance, 0, 0);

    }

    protected override void UpdateBehaviour()
    {
        flytime += Time.deltaTime;
        if (target != null)
        {
            // The arc centre is the scaled sum of the two ends lowered by radian. Slerp between
            // the two ends relative to that centre bends the path, and adding the centre back
            // gives world space. From (0,0,0) to (4,0,0) the centre is (2,-1,0) and the halfway
            // point is about (2,1.24,0). flytime is not divided by a duration, so Slerp reaches
            // the end after one second.
            Vector3 flyPos = (fromPos + target.position) * proportion;
            flyPos -= radian;
            Vector3 startPoint = fromPos - flyPos;
            Vector3 endPoint = target.position - flyPos;
            transform.position = Vector3.Slerp(startPoint, endPoint, flytime);
            transform.position += flyPos;

            // A tracked target moves, so both ends are recomputed every frame from its current
            // position.
            if ((target.position - transform.position).magnitude < 0.1f)
            {
                Die();
            }
        }
        else
        {
            Vector3 flyPos = (fromPos + targetPos) * proportion;
            flyPos -= radian;
            Vector3 startPoint = fromPos - flyPos;
            Vector3 endPoint = targetPos - flyPos;
            transform.position = Vector3.Slerp(startPoint, endPoint, flytime);
            transform.position += flyPos;

            if ((targetPos - transform.position).magnitude < 0.1f)
            {
                Die();
            }
        }
    }
}
