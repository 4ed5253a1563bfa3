/*
 * Pickup plays its sound and grants value as EndlessGold items.
 */
using UnityEngine;

public class Loot_SLB : Loot_Gold {
	
	protected override void PickUp ()
	{
		AudioManager.PlaySound(pickUpSound);
		Util.GetItem(Item_Type.EndlessGold,0,(int)value);
	}
}
