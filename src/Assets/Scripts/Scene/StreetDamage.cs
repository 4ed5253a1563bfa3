/*
 * A damage body that, after its base trigger handling, hits heroes and zombies by a fraction of
 * the target's life, and removes itself when the endless level finish message is broadcast.
 */
using UnityEngine;

public class StreetDamage : DamageBody {

    public float heroDamageScale = 0.2f;
    public float zombieDamageScale = 0.2f;

    public override void OnTriggerEnter2D(Collider2D collider)
    {
        base.OnTriggerEnter2D(collider);
        Character tmp = collider.gameObject.GetComponent<Character>();
        // Non-character and dying colliders get only the base trigger behaviour.
        if (tmp == null || tmp.Dying)
        {
            return;
        }
        if (tmp.IsHero())
        {
            OnDamageByTargetLife(tmp, heroDamageScale);
        }
        else if (tmp.IsZombie())
        {
            OnDamageByTargetLife(tmp, zombieDamageScale);
        }
        return;

    }

    void OnEnable()
    {
        // The listener is added on enable and released on disable, so a reused pooled instance
        // holds one subscription at a time.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString(), OnMyDestroy);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ENDLESS_LEVEL_FINISH.ToString(), OnMyDestroy);
    }
}
