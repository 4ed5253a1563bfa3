/*
 * Input button that shows its pressed state by swapping to PressSprite or, if it has none, by
 * shrinking to 85% scale; it restores the normal state on release.
 */
using UnityEngine;

public class FireButton : InputAxisButton
{
    public Sprite PressSprite;
    public Sprite ReleaseSprite;
    public RollButton rollButton;
    private float scaleCorrection = 0.85f;

    public override void Press()
    {
        // A linked roll button that cannot roll blocks the press entirely; Release is never
        // blocked.
        if (rollButton != null)
        {
            if(!rollButton.IsCanRoll())
            {
                return;
            }
        }
        base.Press();
        if (PressSprite != null)
        {
            GetComponent<UI2DSprite>().nextSprite = PressSprite;
        }
        else
        {
            transform.localScale = Vector3.one * scaleCorrection;
        }
    }

    public override void Release()
    {
        base.Release();
        if (PressSprite != null)
        {
            GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
}
