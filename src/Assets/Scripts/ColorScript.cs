// A character's hit tint: AcitveShader colours the parts for the time asked, then they get their own colours back.
using System.Collections.Generic;
using UnityEngine;

public class ColorScript : MonoBehaviour
{
    List<SpriteRenderer> parts;
    Color[] own;
    float timeLeft;

    /// <summary>type: 0 for a zombie, 1 for a hero.</summary>
    public void InitShader(List<SpriteRenderer> parts, int type)
    {
        this.parts = parts;
        timeLeft = 0;
    }

    public void AcitveShader(Color c, float duration)
    {
        if (timeLeft <= 0)
        {
            own = new Color[parts.Count];
            for (int i = 0; i < parts.Count; i++)
                own[i] = parts[i].color;
        }
        foreach (SpriteRenderer part in parts)
            part.color = c;
        timeLeft = duration;
    }

    void Update()
    {
        if (timeLeft <= 0)
            return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            for (int i = 0; i < parts.Count; i++)
                parts[i].color = own[i];
        }
    }
}
