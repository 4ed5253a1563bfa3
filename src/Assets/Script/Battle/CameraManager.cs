// The battle camera's effects: screen shakes and the slow-motion zoom on a point. CameraFollower places the camera
// each frame and adds Offset() to it.
using System.Collections;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;

    public Camera Camera { get; private set; }
    public CameraFollower CameraFollower { get; private set; }

    float baseSize;

    // ShakeScreen: swings of the given amplitude, `times` of them over the duration, fading out when damped
    Vector2 swingAmplitude;
    float swingDuration;
    int swingTimes;
    bool swingDamped;
    float swingTime;

    // ShakeScreen2: a random jitter within the amplitude for the duration
    Vector2 jitterAmplitude;
    float jitterTime;

    Vector3 shake;

    // SlowAndZoomIn: how far (0..1) the camera has moved onto focus and zoomed in
    Vector3 focus;
    float focusWeight;
    bool slowing;
    float scaleBefore;
    Coroutine slow;

    void Awake()
    {
        Instance = this;
        Camera = GetComponent<Camera>();
        CameraFollower = gameObject.AddMissingComponent<CameraFollower>();
        baseSize = Camera.orthographicSize;
    }

    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damped)
    {
        swingAmplitude = new Vector2(amplitudeX, amplitudeY);
        swingDuration = duration;
        swingTimes = times;
        swingDamped = damped;
        swingTime = 0;
    }

    public void ShakeScreen2(float amplitudeX, float amplitudeY, float duration)
    {
        jitterAmplitude = new Vector2(amplitudeX, amplitudeY);
        jitterTime = duration;
    }

    /// <summary>
    /// Sets the time scale to timeScale, centres the camera on pos and zooms in zoom times, holds that for
    /// duration seconds, then goes back to the follow view, the normal size and the former time scale over
    /// recoverTime seconds (0: at once). The seconds are real ones; they do not run while the game is paused.
    /// </summary>
    public void SlowAndZoomIn(float timeScale, Vector3 pos, float zoom, float duration, float recoverTime)
    {
        if (slow != null)
            StopCoroutine(slow);
        if (!slowing)
            scaleBefore = TimeManager.GetTimeScale();
        slowing = true;
        slow = StartCoroutine(SlowAndZoom(timeScale, pos, zoom, duration, recoverTime));
    }

    IEnumerator SlowAndZoom(float timeScale, Vector3 pos, float zoom, float duration, float recoverTime)
    {
        TimeManager.SetTimeScale(timeScale);
        focus = pos;
        focusWeight = 1;
        Camera.orthographicSize = baseSize / zoom;
        float t = 0;
        while (t < duration)
        {
            yield return null;
            if (TimeManager.GetTimeScale() != 0)
                t += Time.unscaledDeltaTime;
        }
        t = 0;
        while (t < recoverTime)
        {
            yield return null;
            if (TimeManager.GetTimeScale() == 0)
                continue;
            t += Time.unscaledDeltaTime;
            focusWeight = 1 - Mathf.Clamp01(t / recoverTime);
            Camera.orthographicSize = baseSize / Mathf.Lerp(1, zoom, focusWeight);
            TimeManager.SetTimeScale(Mathf.Lerp(scaleBefore, timeScale, focusWeight));
        }
        focusWeight = 0;
        Camera.orthographicSize = baseSize;
        TimeManager.SetTimeScale(scaleBefore);
        slowing = false;
        slow = null;
    }

    void Update()
    {
        shake = Vector3.zero;
        if (swingTime < swingDuration)
        {
            swingTime += Time.deltaTime;
            float k = Mathf.Clamp01(swingTime / swingDuration);
            float s = Mathf.Sin(2 * Mathf.PI * swingTimes * k) * (swingDamped ? 1 - k : 1);
            shake += new Vector3(swingAmplitude.x * s, swingAmplitude.y * s, 0);
        }
        if (jitterTime > 0)
        {
            jitterTime -= Time.deltaTime;
            shake += new Vector3(Random.Range(-jitterAmplitude.x, jitterAmplitude.x), Random.Range(-jitterAmplitude.y, jitterAmplitude.y), 0);
        }
    }

    /// <summary>What the shakes and the zoom add to the camera position the follower chose.</summary>
    public Vector3 Offset(Vector3 followPos)
    {
        Vector3 toFocus = new Vector3(focus.x - followPos.x, focus.y - followPos.y, 0);
        return shake + toFocus * focusWeight;
    }
}
