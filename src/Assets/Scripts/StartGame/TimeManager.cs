// The game's time scale: pause is 0, normal speed 1.
using UnityEngine;

public static class TimeManager
{
    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    public static float GetTimeScale()
    {
        return Time.timeScale;
    }
}
