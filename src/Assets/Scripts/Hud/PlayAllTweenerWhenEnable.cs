// Plays the NGUI tweens under its object by group: group 0 are the open tweens, played whenever the object is
// enabled; group 1 the close tweens; others on demand.
using UnityEngine;

public class PlayAllTweenerWhenEnable : MonoBehaviour
{
    const int OpenGroup = 0;
    const int CloseGroup = 1;

    void OnEnable()
    {
        PlayOpenTweens();
    }

    public void Play(int code)
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
        {
            if (tween.tweenGroup == code)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }

    public void PlayOpenTweens()
    {
        Play(OpenGroup);
    }

    public void PlayCloseTweens()
    {
        Play(CloseGroup);
    }

    public bool HasCloseTweens()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
        {
            if (tween.tweenGroup == CloseGroup)
                return true;
        }
        return false;
    }

    public void StopAllTween()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
            tween.enabled = false;
    }
}
