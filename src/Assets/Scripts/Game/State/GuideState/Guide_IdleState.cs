/*
 * Guide state with no behaviour of its own; it uses GuideState's auto-advance and skip handling
 * unchanged.
 */
using UnityEngine;

public class Guide_IdleState : GuideState
{
	public Guide_IdleState()
	{
	}
}
