/*
 * Stops movement while idle. For guard or passive zombies it shows a sleep marker that is removed
 * on Exit. sleepFlag keeps a second marker from being attached.
 */
using UnityEngine;

public class IdleState : State
{
	public override void Enter ()
	{
		base.Enter ();
		c.animator.SetBool ("moving", false);
		if (((Zombie)c).attackMode == ZombieAttackMode.Guard || ((Zombie)c).attackMode == ZombieAttackMode.Passive) {
			if (!((Zombie)c).sleepFlag) {
				((Zombie)c).AddExtraPrefab (PoolManager.ZombieSleepFilePath, new Vector3 (0,0.6f), 0f, -1);
				((Zombie)c).sleepFlag = true;
			}
		}
	}

	public override void Execute ()
	{
		base.Execute ();
	}

	public override void Exit ()
	{
		base.Exit ();
		if (((Zombie)c).sleepFlag) {
			if (((Zombie)c).attackMode == ZombieAttackMode.Passive || ((Zombie)c).attackMode == ZombieAttackMode.Guard) {
				((Zombie)c).DestroyExtraPrefab (PoolManager.ZombieSleepFilePath);
				((Zombie)c).sleepFlag = false;
			}
		}
		// Exit plays the zombie's chase-start sound whatever state follows.
		AudioManager.PlaySound (((Zombie)c).startChasingSound, 2f);
	}
	
}
