// Replacement of NGUI's helpers (written for this project, not NGUI's code): NGUITools (components, children,
// cameras, UI sound), NGUIText (the [..] symbols of label text), NGUIMath, RealTime (unscaled time), BetterList.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    private static AudioSource s_Source;

    /// <summary>Volume of UI sounds, kept in PlayerPrefs ("Sound"), 1 by default.</summary>
    public static float soundVolume
    {
        get => PlayerPrefs.GetFloat("Sound", 1f);
        set => PlayerPrefs.SetFloat("Sound", value);
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    /// <summary>The first active camera whose culling mask holds the layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera c in Object.FindObjectsOfType<Camera>())
            if (c.isActiveAndEnabled && (c.cullingMask & (1 << layer)) != 0) return c;
        return null;
    }

    /// <summary>Plays a UI sound at volume times soundVolume on the UI's own audio source (made on first use).</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f) return null;
        // NGUI plays UI sounds on an AudioSource it adds to the scene's AudioListener, and returns
        // null when there is none; this stub uses one object of its own, kept across scene loads.
        if (s_Source == null)
        {
            GameObject go = new GameObject("NGUI Sound");
            Object.DontDestroyOnLoad(go);
            s_Source = go.AddComponent<AudioSource>();
        }
        s_Source.PlayOneShot(clip, volume);
        return s_Source;
    }

    /// <summary>A copy of the prefab under parent, at its origin, unrotated, unscaled, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

public static class NGUIText
{
    /// <summary>If a symbol ([rrggbb], [rrggbbaa], [aa], [-], [b], [/b], [i], [u], [s], [c], [sub], [sup],
    /// [url=..], [/url] ...) starts at index, moves index past it and returns true.</summary>
    public static bool ParseSymbol(string text, ref int index)
    {
        if (index >= text.Length || text[index] != '[') return false;
        int close = text.IndexOf(']', index + 1);
        if (close < 0) return false;
        string s = text.Substring(index + 1, close - index - 1);
        switch (s)
        {
            case "-": case "b": case "i": case "u": case "s": case "c": case "sub": case "sup":
            case "/b": case "/i": case "/u": case "/s": case "/c": case "/sub": case "/sup": case "/url":
                break;
            default:
                if (!s.StartsWith("url=") && !((s.Length == 2 || s.Length == 6 || s.Length == 8) && IsHex(s))) return false;
                break;
        }
        index = close + 1;
        return true;
    }

    private static bool IsHex(string s)
    {
        foreach (char ch in s)
            if (!System.Uri.IsHexDigit(ch)) return false;
        return true;
    }

    /// <summary>An alpha (0..1) as the two hex digits of an [aa] symbol.</summary>
    public static string EncodeAlpha(float a) => Mathf.Clamp(Mathf.RoundToInt(a * 255f), 0, 255).ToString("X2");
}

public static class NGUIMath
{
    /// <summary>val wrapped into 0..max-1.</summary>
    public static int RepeatIndex(int val, int max) => max < 1 ? 0 : ((val % max) + max) % max;
}

/// <summary>Time that ignores Time.timeScale.</summary>
public static class RealTime
{
    public static float time => Time.realtimeSinceStartup;
    public static float deltaTime => Time.unscaledDeltaTime;
}

public class BetterList<T>
{
    private readonly List<T> m_Items = new List<T>();

    public int size => m_Items.Count;
    public T this[int i] { get => m_Items[i]; set => m_Items[i] = value; }
    public void Add(T item) => m_Items.Add(item);
    public void RemoveAt(int index) => m_Items.RemoveAt(index);
    public void Clear() => m_Items.Clear();
}
