/*
 * A bullet can aim at a target once, at Init. It keeps the magnitude of its speed but points the
 * velocity along the XY direction to the target.
 */
using UnityEngine;

public class ZombieBullet : Bullet {
    public bool OrientationTarget = false;
    public Transform target;

    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);

        // 只在初始的时候计算方向，游戏过程中不转向
        if (OrientationTarget)
        {
            // target must be set before Init whenever OrientationTarget is on.
            Vector3 vDir = target.position - transform.position;
            vDir.z = 0;
            vDir.Normalize();
            moveSpeed = vDir * moveSpeed.magnitude;
        }
    }
}
