/*
 * Walks the hero automatically. Under a Survive objective it heads for the point (2, -0.5) and
 * idles near it; otherwise it marches right with a small random vertical wobble. Once the battle
 * is complete it stands still, and Exit clears both animator flags.
 */
using UnityEngine;

public class HeroAutoAdvanceState : State
{
    private Hero h;
    bool isSurvive;

    public override void Enter()
    {
        base.Enter();

        h = c as Hero;
        h.heroState = HeroState.Other;
        // The objective is read once in Enter, so a later change to the level data is not seen
        // while the state runs.
        isSurvive = BattleScene.Instance.levelData.QuestObjectiveType.Equals("Survive");
    }

    public override void Execute()
    {
        
        base.Execute();

        h.animator.SetBool("shooting", false);

        if (BattleScene.Instance.isComplete)
        {
            h.animator.SetBool("moving", false);
            return;
        }
        if(isSurvive)
        {
            // The stop test uses only X. At x=1.8 the gap of 0.2 is below 0.3, so the hero idles
            // facing right even if Y still differs.
            Vector3 deltaPos = new Vector3(2, -0.5f, 0) - h.transform.position;
            deltaPos.z = 0;
            if (Mathf.Abs(deltaPos.x) < 0.3f)
            {
                h.animator.SetBool("moving", false);
                h.Flipped = false;
            }
            else
            {
                deltaPos.Normalize();
                Vector3 newPosition = h.transform.position + Time.deltaTime * deltaPos * h.ActualMoveSpeed;
                h.transform.position = newPosition;
                h.animator.SetBool("moving", true);
                h.Flipped = deltaPos.x < 0;
            }
        }
        else
        {
            // The wobble is at most ±0.1 against an X of 1 before normalizing. The path stays
            // close to horizontal, and the hero always faces right here.
            float deltaY = Random.Range(-0.1f, 0.1f);
            Vector3 dir = new Vector3(1, deltaY, 0);
            dir.Normalize();
            Vector3 newPosition = h.transform.position + Time.deltaTime * dir * h.ActualMoveSpeed;
            h.transform.position = newPosition;
            h.animator.SetBool("moving", true);
            h.Flipped = dir.x < 0;
        }
    }
	
	public override void Exit(){
        h.animator.SetBool("moving", false);
        h.animator.SetBool("shooting", false);
		base.Exit();
	}

}
