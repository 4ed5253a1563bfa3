/*
 * Wanders without pause, overriding the parsed values so that a point within radius 5 is rolled
 * whenever the last one clears.
 */
using UnityEngine;

public class FreeMoveState_Keep : FreeMoveState
{
	public override void Enter ()
	{
		base.Enter ();
		wanderingProbability = 1;
		wanderRangeScale = 5;
	}

	public override void Execute ()
	{
		base.Execute ();
	}

}
