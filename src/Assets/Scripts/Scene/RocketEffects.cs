/*
 * A bullet effect faces by the sign of its own x scale: positive when flipped, negative otherwise.
 */
using UnityEngine;

public class RocketEffects : Bullet {
    public override void SetFlipped(bool flipped)
    {
        Vector3 localScale = transform.localScale;
        localScale.x = Mathf.Abs(localScale.x) * (flipped ? 1 : -1);
        transform.localScale = localScale;
    }
}
