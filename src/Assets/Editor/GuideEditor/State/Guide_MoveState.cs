/*
 * Moves the guided character along X for a guide step and holds the step until the distance is
 * covered. Enter turns an optional offset in Param2, or a target X in Param3, into a signed
 * distance and faces the character along it. Execute steps along that sign each frame and counts
 * the distance down. CheckTrigger waits for the count to reach zero, and Exit clears the moving
 * flag and the move-range override.
 */
using UnityEngine;
using System.Globalization;

public class Guide_MoveState : GuideState
{
	public float appearDeltaX=0;
	public float targetPosX=0;
	float moveDist=0;
	
	public override void Enter()
    {
        base.Enter();
		
		if(!string.IsNullOrEmpty(stateData.Param2))
		{
			appearDeltaX=float.Parse(stateData.Param2, CultureInfo.InvariantCulture);
		}
        // Param3 must hold a number, because it is parsed without a check.
        targetPosX = float.Parse(stateData.Param3, CultureInfo.InvariantCulture);
        // A target X above -100 replaces the Param2 offset. For example, a target of 3 from x=1
        // gives a delta of 2, while any value at or below -100 keeps the offset.
        if (targetPosX > -100f)
        {
            appearDeltaX = targetPosX - this.c.transform.position.x;
        }
        moveDist = Mathf.Abs(appearDeltaX);
        this.c.ignoreMoveRange = true;
        if (this.c == BattleScene.Instance.hero)
        {
            Hero hero = (Hero)this.c;
            ((Hero)this.c).UpdateWeapon(hero.GetWeaponData(0), true);
        }
        if (this.c is Zombie)
        {
            // Zombies are given the negated direction for flipping, and all other characters get
            // it as is.
            this.c.UpdateFlipping(new Vector3(-appearDeltaX, 0, 0));
        }
        else
        {
            this.c.UpdateFlipping(new Vector3(appearDeltaX, 0, 0));
        }
        

    }

    public override void Execute()
    {
        Vector3 dir = new Vector3(appearDeltaX, 0,0);
        dir = dir.normalized;
        Vector3 newPosition = this.c.transform.position + Time.deltaTime * this.c.ActualMoveSpeed * dir;
        this.c.transform.position = newPosition;
        // Only the X part of the step is counted. With a delta of 0, moveDist starts at 0, so
        // CheckTrigger passes on the first check.
        moveDist -= Time.deltaTime * this.c.ActualMoveSpeed * Mathf.Abs(dir.x);

        this.c.animator.SetBool("moving", true);

        base.Execute();
    }
	
	public override void Exit(){
		this.c.animator.SetBool("moving", false);
        this.c.ignoreMoveRange = false;
        
		base.Exit();
	}

    public override bool CheckTrigger()
    {
        if (moveDist > 0) return false;

        return base.CheckTrigger();
    }

}
