// Replacement of NGUI's tweens (written for this project, not NGUI's code): while enabled, a tween moves its factor
// from 0 to 1 over duration seconds of game time (Time.deltaTime), applies from..to to its object each frame, then
// disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tweener")]
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [SerializeField] private float mFactor;

    /// <summary>Puts the tween back at its start (factor 0) and applies it.</summary>
    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(0f);
    }

    public void PlayForward() { enabled = true; }

    private void Update()
    {
        mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
        OnUpdate(mFactor);
        if (mFactor < 1f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void OnUpdate(float factor);
}

[AddComponentMenu("NGUI/Tween/Tween Position")]
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

[AddComponentMenu("NGUI/Tween/Tween Scale")]
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Fades the widget or panel on its object.</summary>
[AddComponentMenu("NGUI/Tween/Tween Alpha")]
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}
