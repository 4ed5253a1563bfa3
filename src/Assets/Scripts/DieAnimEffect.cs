// A character's death effect: its sprites fade out, then the callback runs; ResetSprite gives them their colours
// back for the next life.
using System;
using System.Collections;
using UnityEngine;

public class DieAnimEffect : MonoBehaviour
{
    const float Duration = 1f;

    SpriteRenderer[] parts;
    Color[] colors;

    public void Init(Character c)
    {
        // Parts and their colours are captured only on the first Init, including inactive
        // children, so later Inits for a reused character restore the colours saved then.
        if (parts == null)
        {
            parts = c.GetComponentsInChildren<SpriteRenderer>(true);
            colors = new Color[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                colors[i] = parts[i].color;
        }
        ResetSprite();
    }

    public void PlayTest2(Action onFinish)
    {
        StartCoroutine(FadeOut(onFinish));
    }

    IEnumerator FadeOut(Action onFinish)
    {
        for (float t = 0; t < Duration; t += Time.deltaTime)
        {
            for (int i = 0; i < parts.Length; i++)
            {
                Color c = colors[i];
                // Alpha scales from the saved value: at t = 0.5 with Duration 1 a part with alpha
                // 1 is drawn at 0.5.
                c.a *= 1 - t / Duration;
                parts[i].color = c;
            }
            yield return null;
        }
        onFinish();
    }

    public void ResetSprite()
    {
        // Needs Init to have run first, since parts and colors are null before it.
        for (int i = 0; i < parts.Length; i++)
            parts[i].color = colors[i];
    }
}
