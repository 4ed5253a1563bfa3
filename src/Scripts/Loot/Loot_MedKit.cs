/*
 * Heals the hero and each partner by value/100, with value 0 defaulting to 20, giving 0.2; without
 * a hero there is no pickup.
 */
using UnityEngine;

public class Loot_MedKit : Loot {

	protected override void Start ()
	{
		base.Start ();
		pickUpSound = string.Empty;
	}

	protected override void PickUp ()
	{
		if(value==0) value=20;
		Character _character = BattleScene.Instance.hero;
		if (_character == null) { return; }
		base.PickUp ();
		_character.HealByScale (value / 100,0);
		foreach(Character _p in BattleScene.Instance.partner){	//战友也获得血包的效果
			_p.HealByScale(value / 100,0);
		}
	
	}
}
