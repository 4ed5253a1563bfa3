/*
 * Pickup needs a hero, treats value 0 as 1, and grants that many itemType items with ExtraData.
 */
using UnityEngine;

public class Loot_Item : Loot {

	public Item_Type itemType;
	public int	ExtraData;
	protected override void Start ()
	{
		base.Start ();
	}
	protected override void PickUp ()
	{
		if(value==0) value=1;
		Hero _hero = BattleScene.Instance.GetHero();
		if (_hero == null) { return; }
		base.PickUp ();
		Util.GetItem(itemType,ExtraData,(int)value);
	}
}
