// A character's knock-up flight: from its launch speed it rises and falls under g until it is back on the ground
// line startY, then stops.
using System;
using UnityEngine;

public class Gravity : MonoBehaviour
{
    public float g = -3f;           // vertical acceleration
    public float V0Del;             // horizontal speed lost per second (same sign as the launch speed)
    public float _Drag;             // share of the horizontal speed lost per second
    public float pauseTime;         // seconds the body hangs in the air (a hit while flying)
    public bool _firstTouchPlane;   // back on the ground since the last Play

    float groundY;
    Vector2 v;
    Action onPeak;
    Action onEnd;

    void Awake()
    {
        enabled = false;
    }

    /// <summary>Falls from where the body is down to startY.</summary>
    public void Play(float startY)
    {
        Play(startY, Vector2.zero, null, null);
    }

    /// <summary>Launched at v0 from the ground line startY; onPeak when it stops rising, onEnd when it lands.</summary>
    public void Play(float startY, Vector2 v0, Action onPeak, Action onEnd)
    {
        groundY = startY;
        v = v0;
        this.onPeak = onPeak;
        this.onEnd = onEnd;
        pauseTime = 0;
        _firstTouchPlane = false;
        enabled = true;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (pauseTime > 0)
        {
            pauseTime -= dt;
            return;
        }
        bool rising = v.y > 0;
        v.y += g * dt;
        float vx = (v.x - V0Del * dt) * (1 - _Drag * dt);
        v.x = vx * v.x > 0 ? vx : 0;
        Vector3 p = transform.position + new Vector3(v.x, v.y, 0) * dt;
        if (rising && v.y <= 0 && onPeak != null)
            onPeak();
        if (p.y <= groundY)
        {
            p.y = groundY;
            transform.position = p;
            _firstTouchPlane = true;
            enabled = false;
            if (onEnd != null)
                onEnd();
            return;
        }
        transform.position = p;
    }
}
