/*
 * Performs the hero's roll, or its sprint with weapon type 0. Enter sets damageScale to 0 and
 * picks a tween and distance by weapon type. It then makes the collider a shorter trigger box and
 * starts the roll button's cooldown. During the roll, a non-zombie ahead of the hero cancels it
 * into Other, and with weapon type 0 a zombie entered ahead takes roll damage. Exit restores
 * damage, the collider and the animator flag, and disables the tween.
 */
using UnityEngine;

public class HeroRollState : State
{
    private Hero h;

    public TweenPosition rollTwp;
    public float rollDist;
    float _rollDamage;
    public float rollDistScale = 1;
    /// <summary>
    /// Each read draws a fresh ±10% spread, so a base of 800 yields 720 to 880.
    /// </summary>
    public float _realRollDamage
    {
        get
        {
            return _rollDamage * Random.Range(0.9f, 1.1f);
        }
    }
    public override void Enter()
    {
        base.Enter();
        h = c as Hero;
        h.heroState = HeroState.Rolling;
        h.animator.SetBool("rolling", true);
        h.animator.SetBool("moving", false);
        h.damageScale = 0;

        // Damage scales with the level of the hero's current max ID: 100 per level for original ID
        // 2, and 800 per level otherwise.
        if (Util.GetOriginalID(h.id) == 2)
        {
            _rollDamage = Util.GetLevel(Util.GetCurrMaxID(false, h.id)) * 100;
        }
        else
        {
            _rollDamage = Util.GetLevel(Util.GetCurrMaxID(false, h.id)) * 800;
        }


        rollDist = h.heroData.RollSpeedScaleCorrection;

        // Weapon type 0 uses tween group 101 at full distance with the sprint button look. Other
        // types use group 102 at 95% distance.
        if (h.currWeaponData.WeaponType == 0)
        {
            rollTwp = h.GetTweenByGroup(101) as TweenPosition;
            rollDistScale = 1;
            BattleUIController.Instance.rollButton.ChangeToSprintButton(true);
        }
        else
        {
            rollTwp = h.GetTweenByGroup(102) as TweenPosition;
            rollDistScale = 0.95f;

            BattleUIController.Instance.rollButton.ChangeToSprintButton(false);
        }

        Vector3 dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
        
        // With a negative moveSpeed, Enter stops here with no trigger collider, tween or cooldown.
        // The hero still takes no damage until Exit.
        if (h.moveSpeed < 0) return;

        h.GetComponent<Collider2D>().isTrigger = true;

        h.UpdateFlipping(dir);

        AudioManager.PlaySound(AudioManager.HeroRoll, 0.1f);

        // The roll follows the facing set just above. A RollSpeedScaleCorrection of 3 with a gun
        // gives 2.85 units, to the left when flipped.
        Vector3 deltaPos = new Vector3(rollDist * (h.Flipped ? -1 : 1)*rollDistScale, 0, 0);
        rollTwp.from = h.transform.position;
        rollTwp.to = rollTwp.from + deltaPos;
        rollTwp.enabled = true;
        rollTwp.ResetToBeginning();
        BattleUIController.Instance.rollButton.StartRoll(h.heroData.RollCoolDown);

        BoxCollider2D bc2d = h.GetComponent<BoxCollider2D>();
        // The box is cut to height 0.64 with a Y offset of 0.26, keeping the original X size and
        // center; Exit puts both back.
        bc2d.size = new Vector2(h.OriginalColliderSize.x, 0.64f);
        bc2d.offset = new Vector2(h.OriginalColliderCneter.x, 0.26f);

    }

    public override void Execute()
    {
        base.Execute();
        //本英雄武器暂时不支持翻滚时开枪 工程师
        h.animator.SetBool("shooting", false);
    }

    public override void Exit()
    {
        base.Exit();
        h.damageScale = 1;
        h.animator.SetBool("rolling", false);
        rollTwp.enabled = false;
        h.GetComponent<Collider2D>().isTrigger = false;
        BoxCollider2D bc2d = h.GetComponent<BoxCollider2D>();
        bc2d.size = h.OriginalColliderSize;
        bc2d.offset = h.OriginalColliderCneter;
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        Character c = collider.gameObject.GetComponent<Character>();

        if (c == null)
            return;

        float deltaX = c.transform.position.x - h.transform.position.x;
        // Characters behind the facing direction are ignored, so only those ahead can stop the
        // roll or take its damage.
        if ((deltaX < 0 && !h.Flipped) || (deltaX > 0 && h.Flipped))
            return;

        if (!c.IsZombie())
        {
            h.ChangeState(HeroState.Other);
        }
        else
        {
            Zombie zombie = c as Zombie;
            //黑科技投手 翻滚伤害
            if (h.currWeaponData.WeaponType == 0 && zombie != null)
            {
                // Damage is dealt only on entry, once per contact, with a fresh random amount.
                zombie.TakeDamage(_realRollDamage, 0, h);
            }
        }
    }

    /// <summary>
    /// The stay check runs each physics step while overlapping, so a non-zombie that ends up ahead
    /// mid-overlap also cancels the roll; zombies take no damage here.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collider)
    {
        Character c = collider.gameObject.GetComponent<Character>();

        if (c == null)
            return;

        float deltaX = c.transform.position.x - h.transform.position.x;
        if ((deltaX < 0 && !h.Flipped) || (deltaX > 0 && h.Flipped))
            return;

        if (!c.IsZombie())
        {
            h.ChangeState(HeroState.Other);
        }
    }
}
