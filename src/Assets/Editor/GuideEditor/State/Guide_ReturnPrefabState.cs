/*
 * After half a second it ends the guide for the character: it restores move-range checks and
 * removes any CharacterAnimGuide component. Then it kills a character that is not the hero, or
 * returns the hero to HeroState.Other.
 */
using UnityEngine;
using System.Collections;

public class Guide_ReturnPrefabState : GuideState
{
    public override void Enter()
    {
        base.Enter();

        StartCoroutine("GuideFinish");
    }

    IEnumerator GuideFinish()
    {
        yield return new WaitForSeconds(0.5f);
        this.c.ignoreMoveRange = false;
        CharacterAnimGuide charAnimGuide = this.c.GetComponent<CharacterAnimGuide>();
        if (charAnimGuide != null)
        {
            charAnimGuide.Remove();
        }
        if (this.c != BattleScene.Instance.hero)
        {
            this.c.OnDead();
        }
        else
        {
            this.c.ignoreUpdate = false;
            this.c.ChangeState(HeroState.Other);
        }
    }
}
