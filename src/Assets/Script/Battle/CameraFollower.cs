// The battle camera's follow: each frame the camera moves towards its target's x within rangeX and y within rangeY,
// then CameraManager's shake and zoom are added.
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    const float Speed = 5f;

    public Vector2 rangeX;
    public Vector2 rangeY;

    Transform target;
    bool jump;
    Vector3 offset;
    bool inGuide;
    Vector2 battleRangeX;

    /// <summary>True once the camera stands where the follow wants it (for CameraGuide).</summary>
    public bool Arrived { get; private set; }

    /// <summary>Follows target from now on; with now, the camera jumps onto it at the next frame instead of gliding.</summary>
    public void Init(Transform target, bool now)
    {
        this.target = target;
        jump = now;
    }

    /// <summary>The tutorial's range for the camera, until ReturnBattleState gives the battle's back.</summary>
    public void InitGuide(Vector2 guideRangeX, bool now)
    {
        if (!inGuide)
            battleRangeX = rangeX;
        inGuide = true;
        rangeX = guideRangeX;
        jump = now;
        Arrived = false;
    }

    public void ReturnBattleState()
    {
        if (!inGuide)
            return;
        inGuide = false;
        rangeX = battleRangeX;
        Arrived = false;
    }

    void LateUpdate()
    {
        Vector3 p = transform.position - offset;
        if (target != null)
        {
            float x = Mathf.Clamp(target.position.x, rangeX.x, rangeX.y);
            float y = Mathf.Clamp(target.position.y, rangeY.x, rangeY.y);
            float k = jump ? 1 : Speed * Time.deltaTime;
            p.x = Mathf.Lerp(p.x, x, k);
            p.y = Mathf.Lerp(p.y, y, k);
            jump = false;
            Arrived = Mathf.Abs(p.x - x) < 0.01f && Mathf.Abs(p.y - y) < 0.01f;
        }
        offset = CameraManager.Instance.Offset(p);
        transform.position = p + offset;
    }
}
