/*
 * Adds a Text column to the slot record and overrides Check to validate ExtraData as weapon or
 * hero data for weapon, hero and fragment rewards; other types pass.
 */
using System;
using UnityEngine;

public class DailyAwardsData : SlotData
{
	[CsvColumn]
	public string Text
	{
		get;
		set;
	}

	public override bool Check()
	{
		switch ((Item_Type)Type)
		{
		case Item_Type.Weapon:
			if (!CheckData.CheckWeapon(ExtraData, false))
			{
				return false;
			}
			break;
		case Item_Type.WeaponFragment:
			if (!CheckData.CheckWeapon(ExtraData, true))
			{
				return false;
			}
			break;
		case Item_Type.Character:
			if (!CheckData.CheckHero(ExtraData, false))
			{
				return false;
			}
			break;
		case Item_Type.CharacterFragment:
			if (!CheckData.CheckHero(ExtraData, true))
			{
				return false;
			}
			break;
		}
		return true;
	}
}
